// Stand-in for the Curved World shader package: the global controller's bend sizes as plain state
// (nothing is drawn). Not the package's code; written from the game's calls.
namespace VacuumShaders.CurvedWorld
{
	public class CurvedWorld_GlobalController
	{
		static CurvedWorld_GlobalController instance;
		public static CurvedWorld_GlobalController get { get { return instance ?? (instance = new CurvedWorld_GlobalController()); } }
		public float _V_CW_X_Bend_Size_GLOBAL;
		public float _V_CW_Y_Bend_Size_GLOBAL;
	}
}
