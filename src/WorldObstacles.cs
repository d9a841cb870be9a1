/*
 * Pools obstacle instances by kind for placing along the track. Each getter peeks at the oldest
 * instance it handed out and reuses it only once it lies more than 30 units behind the main camera
 * on z; otherwise it instantiates a random prefab from the matching list. SetObstacle then puts
 * the instance at the back of its queue, activates it, tags its collider and sends it Reset, so
 * each returned obstacle stays tracked for reuse. Init destroys all pooled instances and starts
 * empty queues, and it must run before any getter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldObstacles
{
	/// <summary>
	/// Values are character codes, so a char such as 'h' casts straight to High.
	/// </summary>
	public enum Type
	{
		Null = '0',
		Short = 's',
		High = 'h',
		Floating = 'f',
		Dynamic = 'd',
		Trampoline = 't',
		Booster = 'b',
        Up = 'x',
        Down = 'y',
		Bridge = 'v',
		Mill = 'm'
	}

	public List<GameObject> shortObstacles;
	public List<GameObject> highObstacles;
	public List<GameObject> foatingObstacles;
	public List<GameObject> dynamicObstacles;
	public List<GameObject> bridgeObstacles;
	public List<GameObject> millObstacles;
	public List<GameObject> trampolines;
	public List<GameObject> boosters;
	
	public List<GameObject> wideShortObstacles;
	public List<GameObject> wideHighObstacles;
	public List<GameObject> wideFoatingObstacles;
	public List<GameObject> wideDynamicObstacles;

	private Dictionary<Type, Queue<GameObject>> obstacles;
	private Dictionary<Type, Queue<GameObject>> wideObstacles;
	private Queue<GameObject> bridges;
	private Queue<GameObject> mills;
	
	/// <summary>
	/// General types are the ones given a queue in obstacles and wideObstacles: all but Null, Up
	/// and Down.
	/// </summary>
	private System.Func<Type, bool> IsTypeGeneral = delegate(Type type) {
		return
			type != Type.Null &&
			type != Type.Up &&
			type != Type.Down;
	};
	
	private System.Func<List<GameObject>, GameObject> InstantiateFromList = delegate(List<GameObject> list) {
		// Returns null for an empty list; SetObstacle then does nothing with it and the getter
		// returns null.
		return list.Count > 0 ? GameObject.Instantiate(list[Random.Range(0, list.Count)]) : null;
	};

	public void Init() 
	{
		InitEnemies();		
		InitWideEnemies();
		InitBridges();
		InitMills();
	}
	private void InitEnemies()
	{
		System.Array values = System.Enum.GetValues(typeof(Type));
		if(obstacles != null)
		{
			foreach(Type value in values)
			{
				// IsTypeGeneral is tested first, so types without a queue are never looked up.
				while(IsTypeGeneral(value) && obstacles[value].Count > 0)
				{
					GameObject.Destroy(obstacles[value].Dequeue());
				}
			}
		}
		else 
		{
			obstacles = new Dictionary<Type, Queue<GameObject>>();						
		}
		
		foreach(Type value in values)
		{
			if(IsTypeGeneral(value))
			{
				obstacles[value] = new Queue<GameObject>();
			}
		}
		
	}	
	private void InitWideEnemies()
	{
		System.Array values = System.Enum.GetValues(typeof(Type));
		if(wideObstacles != null)
		{
			foreach(Type value in values)
			{
				while(IsTypeGeneral(value) && wideObstacles[value].Count > 0)
				{
					GameObject.Destroy(wideObstacles[value].Dequeue());
				}
			}
		}
		else 
		{
			wideObstacles = new Dictionary<Type, Queue<GameObject>>();			
		}
				
		foreach(Type value in values)
		{
			if(IsTypeGeneral(value))
			{
				wideObstacles[value] = new Queue<GameObject>();
			}
		}
	}
	
	private void InitBridges()
	{		
		if(bridges != null)
		{
			while(bridges.Count > 0)
			{
				GameObject.Destroy(bridges.Dequeue());
			}
		}
		
		bridges = new Queue<GameObject>();
	}
	
	private void InitMills()
	{		
		if(mills != null)
		{
			while(mills.Count > 0)
			{
				GameObject.Destroy(mills.Dequeue());
			}
		}
		
		mills = new Queue<GameObject>();
	}

	public GameObject GetObstacle(Type type) 
	{
		GameObject obstacle = null;
		if(obstacles[type].Count > 0) 
		{
			// With the camera at z 100, a queued obstacle at z 65 is reused, while one at z 75 is
			// not and a new one is made.
			if(obstacles[type].Peek().transform.position.z < Camera.main.transform.position.z - 30) 
			{
				obstacle = obstacles[type].Dequeue();
			}
			else 
			{
				// Only the oldest entry is tested. Types without a case here, such as Bridge or
				// Mill, yield null, and Null, Up and Down have no queue, so the lookup above
				// throws for them.
				switch(type) 
				{
				    case Type.Dynamic:
					    obstacle = InstantiateFromList(dynamicObstacles);
					break;
				    case Type.Short:
					    obstacle = InstantiateFromList(shortObstacles);
					break;
				    case Type.High:
					    obstacle = InstantiateFromList(highObstacles);
					break;
				    case Type.Floating:
					    obstacle = InstantiateFromList(foatingObstacles);
					break;
				    case Type.Trampoline:
					    obstacle = InstantiateFromList(trampolines);
					break;
					case Type.Booster:
					    obstacle = InstantiateFromList(boosters);
					break;
				}
			}
		} 
		else 
		{
			switch(type) 
			{
			    case Type.Dynamic:
				    obstacle = InstantiateFromList(dynamicObstacles);
				break;
			    case Type.Short:
				    obstacle = InstantiateFromList(shortObstacles);
				break;
			    case Type.High:
				    obstacle = InstantiateFromList(highObstacles);
				break;
			    case Type.Floating:
				    obstacle = InstantiateFromList(foatingObstacles);
				break;
			    case Type.Trampoline:
				    obstacle = InstantiateFromList(trampolines);
				break;
			    case Type.Booster:
				    obstacle = InstantiateFromList(boosters);
				break;
			}
		}
		
		// The instance goes to the back of this type's queue, which therefore holds every instance
		// handed out for the type.
		SetObstacle(obstacle, obstacles[type], type);
		return obstacle;
	}
	public GameObject GetWideObstacle(Type type) 
	{
		GameObject obstacle = null;
		// Same reuse rule as GetObstacle over the wide pools; only Dynamic, Short, High and
		// Floating have wide prefab lists, and other general types yield null.
		if(wideObstacles[type].Count > 0) 
		{
			if(wideObstacles[type].Peek().transform.position.z < Camera.main.transform.position.z - 30) 
			{
				obstacle = wideObstacles[type].Dequeue();
			}
			else 
			{
				switch(type) 
				{
				    case Type.Dynamic:
					    obstacle = InstantiateFromList(wideDynamicObstacles);
					break;
				    case Type.Short:
					    obstacle = InstantiateFromList(wideShortObstacles);
					break;
				    case Type.High:
					    obstacle = InstantiateFromList(wideHighObstacles);
					break;
				    case Type.Floating:
					    obstacle = InstantiateFromList(wideFoatingObstacles);
					break;
				}
			}
		} 
		else 
		{
			switch(type) 
			{
			    case Type.Dynamic:
				    obstacle = InstantiateFromList(wideDynamicObstacles);
				break;
			    case Type.Short:
				    obstacle = InstantiateFromList(wideShortObstacles);
				break;
			    case Type.High:
				    obstacle = InstantiateFromList(wideHighObstacles);
				break;
			    case Type.Floating:
				    obstacle = InstantiateFromList(wideFoatingObstacles);
				break;
			}
		}
		
		SetObstacle(obstacle, wideObstacles[type], type);
		return obstacle;
	}	
	
	public GameObject GetBridgeObstacle() 
	{
		GameObject bridge = null;
		// Bridges and mills use their own queues, not the Bridge and Mill queues in obstacles.
		if(bridges.Count > 0) 
		{
			if(bridges.Peek().transform.position.z < Camera.main.transform.position.z - 30) 
			{
				bridge = bridges.Dequeue();
			}
			else 
			{
				bridge = InstantiateFromList(bridgeObstacles);
			}
		} 
		else 
		{
			bridge = InstantiateFromList(bridgeObstacles);
		}
		
		SetObstacle(bridge, bridges, Type.Bridge);
		return bridge;
	}
	public GameObject GetMillObstacle() 
	{
		GameObject mill = null;
		if(mills.Count > 0) 
		{
			if(mills.Peek().transform.position.z < Camera.main.transform.position.z - 30) 
			{
				mill = mills.Dequeue();
			}
			else 
			{
				mill = InstantiateFromList(millObstacles);
			}
		} 
		else 
		{
			mill = InstantiateFromList(millObstacles);
		}
		
		SetObstacle(mill, mills, Type.Mill);
		return mill;
	}
	private void SetObstacle(GameObject obstacle, Queue<GameObject> queue, Type type)
	{
		// Null comes in when no prefab was available; then nothing is queued.
		if(obstacle != null)
		{
			queue.Enqueue(obstacle);
			if(!obstacle.activeSelf)
			{
				obstacle.SetActive(true);
			}
			Collider collider = obstacle.GetComponent<Collider>();
			// Trampolines and boosters keep their own tag; Dynamic gets "Bot", and every other
			// type, bridges and mills included, gets "Obstacle".
			if(type != Type.Trampoline && type != Type.Booster && collider != null)
			{
			    collider.tag = type == Type.Dynamic ? "Bot" : "Obstacle";
			}
			// Reset goes to every script on the object, such as Trampoline turning its collider
			// back on; objects with no Reset method ignore it.
			obstacle.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		}
	}
}
