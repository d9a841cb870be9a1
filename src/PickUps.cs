/*
 * Keeps the run's pickup prefabs, which Scenes and MissionManager read, and the timed power-up
 * state. Each pickup handler raises the matching Stats counters and, for most pickups, the Pickup
 * counter too. Update counts the magnet, coin-multiplier and score-multiplier timers down by frame
 * time, and GameEvents is told when the magnet starts and ends and when nitro starts and ends. The
 * handlers use Stats.instance and Movement.instance, so those must exist before a pickup is taken.
 */
using UnityEngine;

public class PickUps : MonoBehaviour
{
	private const float powerUpTime = 10.0f;
	private const float timePerLevel = 0.2f;

	public static PickUps instance;

	public GameObject coin;
	public GameObject coinRush;
	public GameObject magnet;
	public GameObject coinMulti;
	public GameObject scoreMulti;
	public GameObject revive;
	public GameObject randomBoost;
	public GameObject mysteryBox;

	public float magnetTimer;
	public float coinPitch = 1.0f;

	private float coinMultiTimer;
	private float scoreMultiTimer;
	private bool isNitroActive;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (magnetTimer > 0)
		{
			// MoveTowards stops at 0 and never goes below it. Because the check above requires a
			// positive value, OnMagnetEnd fires once, on the frame the timer reaches zero.
			magnetTimer = Mathf.MoveTowards(magnetTimer, 0, Time.deltaTime);
			if (magnetTimer == 0)
			{
				GameEvents.OnMagnetEnd();
			}
		}
		// These two timers raise no event when they end and are simply held at zero.
		coinMultiTimer = Mathf.MoveTowards(coinMultiTimer, 0, Time.deltaTime);
		scoreMultiTimer = Mathf.MoveTowards(scoreMultiTimer, 0, Time.deltaTime);
	}

	/// <summary>
	/// A timed power-up lasts 10 s, and 0.2 s more for each level bought in the shop.
	/// </summary>
	private float PowerUpTime(string levelKey)
	{
		// A power-up at shop level 5 lasts 10 + 0.2 × 5 = 11 seconds; with no saved level it lasts
		// 10.
		return powerUpTime + timePerLevel * PlayerPrefs.GetInt(levelKey, 0);
	}

	private void Count(Stats.CounterType type)
	{
		Stats.instance.counters[type]++;
	}

	public void GetCoin()
	{
		Stats.instance.AddCoins(1);
	}

	public void GetCoinRush()
	{
		Movement.instance.CoinRush();
		Count(Stats.CounterType.CoinRush);
		Count(Stats.CounterType.Pickup);
	}

	public void MagnetStart()
	{
		magnetTimer = PowerUpTime("power1Amount");
		GameEvents.OnMagnetStart();
		Count(Stats.CounterType.MagnetStart);
		Count(Stats.CounterType.Pickup);
	}

	public void CoinMultiStart()
	{
		coinMultiTimer = PowerUpTime("power2Amount");
		Count(Stats.CounterType.DoubleCoins);
		Count(Stats.CounterType.Pickup);
	}

	public void ScoreMultiStart()
	{
		scoreMultiTimer = PowerUpTime("power3Amount");
		Count(Stats.CounterType.Score10);
		Count(Stats.CounterType.Pickup);
	}

	public void NitroStart()
	{
		StartNitro();
		Count(Stats.CounterType.Pickup);
	}

	/// <summary>
	/// Shared by the nitro pickup and the double tap. The flag lets NitroEnd raise its event only
	/// once for each start.
	/// </summary>
	private void StartNitro()
	{
		isNitroActive = true;
		GameEvents.OnNitroStart();
	}

	public void NitroEnd()
	{
		if (isNitroActive)
		{
			isNitroActive = false;
			GameEvents.OnNitroEnd();
		}
	}

	/// <summary>
	/// A double tap spends one shield on nitro; in the tutorial the shield is free.
	/// </summary>
	public void DoubleTap()
	{
		int shields = PlayerPrefs.GetInt("shields", 0);
		// A shield is spent only when the tutorial key is nonzero, and with no shields left
		// nothing happens. When the key is 0 or missing, nitro starts without cost.
		if (PlayerPrefs.GetInt("tutorial", 0) != 0)
		{
			if (shields <= 0)
			{
				return;
			}
			PlayerPrefs.SetInt("shields", shields - 1);
		}
		StartNitro();
		// A double tap counts as ShieldStart and not as a Pickup.
		Count(Stats.CounterType.ShieldStart);
	}

	public void GetMysteryBox()
	{
		Stats.instance.MysteryBoxes++;
		// Raises both this run's count and the saved total.
		PlayerPrefs.SetInt("mysteryBoxes", PlayerPrefs.GetInt("mysteryBoxes", 0) + 1);
		Count(Stats.CounterType.Mystery);
		Count(Stats.CounterType.Pickup);
	}

	public bool IsMagnetActive()
	{
		return magnetTimer > 0;
	}

	public bool IsCoinMultiActive()
	{
		return coinMultiTimer > 0;
	}

	public bool IsScoreMultiActive()
	{
		return scoreMultiTimer > 0;
	}

	public bool IsNitroActive()
	{
		return isNitroActive;
	}
}
