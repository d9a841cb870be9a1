/*
 * On Awake, reads the chosen fish's score and coin bonuses from data.xml and instantiates its
 * prefab as a child, keeping the prefab's Animator. The currentFish PlayerPrefs value picks both
 * the data node and the prefab, so they stay in step. Death and Revive drive the fish's animation,
 * and Revive also puts back the player components and the Stats flag for a new life.
 */
using System.Xml;
using UnityEngine;

public class PlayerInit : MonoBehaviour
{
	public static PlayerInit instance;
	public ParticleSystem destroyParticle;

	private GameObject fish;
	private Animator animator;
	private int fishScoreFactor;
	private int fishCoinFactor;
	private float timer;
	private bool isGameActive;

	void Awake()
	{
		instance = this;
		isGameActive = true;

		// The fish's bonuses are the ones Garage shows for it.
		XmlNode fishNode = Data.instance.Xml.SelectSingleNode("/data/fishes").ChildNodes[PlayerPrefs.GetInt("currentFish", 0)];
		fishScoreFactor = fishNode.getIntAttribute("score");
		fishCoinFactor = fishNode.getIntAttribute("coin");

		// FishName with currentFish 2 gives "Fishes/fish2", the name Scenes.Register stores that
		// fish's prefab under.
		fish = Instantiate(Resources.Load(FishName, typeof(GameObject))) as GameObject;
		// Zero local position and identity rotation keep the fish exactly on the player object,
		// moving with it.
		fish.transform.parent = transform;
		fish.transform.localPosition = Vector3.zero;
		fish.transform.localRotation = Quaternion.identity;
		animator = fish.GetComponentInChildren<Animator>();
	}

	void Update()
	{
		// Adds up frame time for as long as this component updates.
		timer += Time.deltaTime;
	}

	public void Death()
	{
		animator.SetTrigger("idle");
	}

	/// <summary>
	/// Undoes what DeathCollision.Death did to the player.
	/// </summary>
	public void Revive()
	{
		GetComponent<Controls>().enabled = true;
		GetComponent<Movement>().enabled = true;
		GetComponent<DeathCollision>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Collider>().isTrigger = true;

		Vector3 position = transform.position;
		// Only the height is reset, to 0; x and z stay where the player died, and the rotation is
		// made upright.
		position.y = 0;
		transform.position = position;
		transform.rotation = Quaternion.identity;

		// The components are re-enabled and the flag cleared before Controls.instance.Revive, and
		// the run animation is triggered last.
		Stats.instance.isDead = false;
		Controls.instance.Revive();
		animator.SetTrigger("run");
	}

	public string FishName
	{
		get
		{
			return "Fishes/fish" + PlayerPrefs.GetInt("currentFish", 0);
		}
	}

	public GameObject Fish
	{
		get
		{
			return fish;
		}
	}

	public Animator Animator
	{
		get
		{
			return animator;
		}
	}

	public int FishScoreFactor
	{
		get
		{
			return fishScoreFactor;
		}
	}

	public int FishCoinFactor
	{
		get
		{
			return fishCoinFactor;
		}
	}

	public float Timer
	{
		get
		{
			return timer;
		}
	}

	public bool IsGameActive
	{
		get
		{
			return isGameActive;
		}
		set
		{
			isGameActive = value;
		}
	}
}
