/*
 * Sends ExitGame to this object and up through its parents.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour
{
	private void Exit()
	{
		SendMessageUpwards("ExitGame");
	}
}
