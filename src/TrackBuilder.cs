/*
 * Lays track pieces end to end along z in 50-unit steps, picking each piece's world from a
 * scenario text of "world,count" lines. Start builds the scenario, a queue of inactive copies for
 * each track group and one copy for each joint, then places tracksNumber pieces ahead. Update
 * places another piece each time the fish passes distance. A change of world places the matching
 * joint first, and the same scenario entry is then read again. Each queue recycles its pieces in
 * order as a ring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackBuilder : MonoBehaviour
{
	[System.Serializable]
	public class Group
	{
		public List<GameObject> list;
	}

	[System.Serializable]
	public class TrackJoint
	{
		public GameObject track = null;
		public int from;
		public int to;
		[System.NonSerialized]
		public bool isLoaded=false;
	}

	private const int defaultTracksNumber = 8;
	private const float trackLength = 50.0f;
	private static readonly string[] lineSeparators = new string[] { "\r\n", "\r", "\n" };

	public static TrackBuilder instance = null;
	public int tracksNumber = 0;
	public TextAsset worldScenarioFile = null;
	public List<Group> tracksGroups = null;
	public List<TrackJoint> joints = null;


	private int index;
	private int previousWorld = -1;

	private float offset = 0.0f;
	private float distance = 0.0f;


	private List<int> worldScenario = null;
	private List<Queue<GameObject>> tracksQueues;

	void Awake()
	{
		instance = this;
		if(tracksNumber <= 0)
		{
			tracksNumber = defaultTracksNumber;
		}		
	}
	
	void Start ()
	{		
		index = 0;
		// The first piece sits at z -60; each NextTrack moves offset on by 50.
		offset = -60.0f;
		distance = 0.0f;
		
		InitWorldScenario();
		InitQueues();
		InitJoints();
		InitTracks();
	}
	
	void Update ()
	{
		if(!Stats.instance.isDead)
		{
			// The loop catches up when the fish crosses more than one boundary in a frame.
			while(PlayerInit.instance.Fish.transform.position.z > distance)
			{
				NextTrack();
				distance += trackLength;
			}
		}
	}
	
	public void Init()
	{
	}

	private void InitWorldScenario() 
	{		
		if(worldScenario == null)
		{
			worldScenario = new List<int>();
		}
		else 
		{
			worldScenario.Clear();
		}
		

		if(worldScenarioFile != null)
		{
			// Lines "0,3" and "1,2" give [0,0,0,1,1]; lines without exactly two fields are
			// skipped.
			string[] lines = worldScenarioFile.text.Split(lineSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				string[] lineInt = line.Split(',');
				if(lineInt.Length == 2)
				{
					int worldIndex = int.Parse(lineInt[0]);
					for(int count = int.Parse(lineInt[1]); count > 0; count--) 
					{
						worldScenario.Add(worldIndex);
					}
				}				
			}
		}

		

		// Reads entry 0, so the scenario needs at least one entry; starting previousWorld at the
		// first world means no joint comes before that world's pieces.
		previousWorld = worldScenario[index];
	}
	
	private void InitQueues()
	{		
		if(tracksQueues == null)
		{
			tracksQueues = new List<Queue<GameObject>>();
			foreach(Group group in tracksGroups)
			{
				Queue<GameObject> queue = InitQueue(group.list);
				tracksQueues.Add(queue);
			}
			
		}
		

	}
	private Queue<GameObject> InitQueue(List<GameObject> group)
	{
		Queue<GameObject> queue = new Queue<GameObject>();
		
		if(group.Count > 0)
		{
			GameObject track = null;
			List<int> tracklist = new List<int>();
			for(int i = 0; i < group.Count; i++) 
			{
				tracklist.Add(i);
			}
			
			int tmp = Random.Range(0, tracklist.Count);
			int indexInThisGroupList = tracklist[tmp];
			tracklist.RemoveAt(tmp);
			int firstIndex = indexInThisGroupList;
			
			for(int i = 0; i < tracksNumber; i++) 
			{
				track = Instantiate(group[indexInThisGroupList], Vector3.forward * offset, Quaternion.identity) as GameObject;													
				track.SetActive(false);
				queue.Enqueue(track);
				if(tracklist.Count == 0) 
				{
					int forbidden = -1;
					// When fewer slots remain than the group has pieces, the refill leaves out the
					// first piece: with 3 pieces and 7 slots, slot 6 is drawn only from the other
					// two.
					if(tracksNumber - i < group.Count) 
					{
						forbidden = firstIndex;
					}
					for(int j = 0; j < group.Count; j++) 
					{
						if(j != forbidden)
						{
							tracklist.Add(j);
						}
					}
				}
				
				if(tracklist.Count > 0) 
				{
					tmp = Random.Range(0, tracklist.Count);
					indexInThisGroupList = tracklist[tmp];
					tracklist.RemoveAt(tmp);
				}
				else
				{
					indexInThisGroupList = Random.Range(0, group.Count);
				}
			}
		}
		
		return queue;
	}

	private void InitJoints()
	{
		foreach(TrackJoint joint in joints)
		{
			if(joint.track != null)
			{
				// The copy replaces the prefab reference and isLoaded, which is not serialized,
				// marks this; a later call only moves the copy back to the start.
				if(joint.isLoaded)
				{
					joint.track.transform.position = Vector3.forward * offset;
					joint.track.transform.rotation = Quaternion.identity;
				}
				else
				{
					joint.track = Instantiate(joint.track, Vector3.forward * offset, Quaternion.identity) as GameObject;
					joint.isLoaded = true;
				}
			}
		}
	}
	private void InitTracks() 
	{
		for(int i = 0; i < tracksNumber; i++)
		{
			NextTrack();
		}
	}
	private void NextTrack()
	{
		// While the tutorial flag is 0, index does not advance, so the same scenario entry
		// repeats.
		if(PlayerPrefs.GetInt("tutorial", 0) != 0)
		{
			index += 1;
		}
        
        // Wraps past the end: with 5 entries, index 5 becomes 0.
        while (index >= worldScenario.Count){
            index -= worldScenario.Count;
        }
		int worldIndex = worldScenario[index];
		// World numbers with no track group fall back to group 0.
		if(worldIndex >= tracksQueues.Count)
		{
			worldIndex = 0;
		}

		if(previousWorld == worldIndex)
		{
			Queue<GameObject> queue = tracksQueues[worldIndex];
			// The oldest piece is moved ahead and requeued, so a world's tracksNumber pieces are
			// reused in turn.
			GameObject track = queue.Dequeue();

			track.SetActive(true);
			track.transform.position = Vector3.forward * offset;

			queue.Enqueue(track);
		}
		else 
		{
			// Only the first joint matching both worlds is moved; if none matches, the slot stays
			// empty but offset still advances.
			foreach(TrackJoint joint in joints)
			{		
				if(joint.track!=null && joint.from == previousWorld && joint.to == worldIndex)
				{
					joint.track.transform.position = Vector3.forward * offset;
					break;
				}
			}

			// With the tutorial flag set, the next call's increment undoes this step, reads the
			// same entry, finds it matching previousWorld and places a plain piece.
			index -= 1;
			previousWorld = worldIndex;
		}
		
		offset += trackLength;

	}
	
	public int CurrentWorld
	{
		get
		{
			// A negative index maps to the last entry.
			return worldScenario[index < 0 ? worldScenario.Count - 1 : index];
		}
	}
}
