using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// The numbers are AchievementsManager's, read from the "reward" attribute of a rank.
	/// </summary>
	public enum RewardType
	{
		IncreaseMulti = 0,
		ScoreMulti = 1,
		Coins = 2,
		Headstart = 3,
		MegaHeadstart = 4,
		Shield = 5,
	}

	public struct Reward
	{
		public RewardType type;
		public int value;
	}

	public class Mission
	{
		public Stats.CounterType type;
		public int requirement;
		public int skipCost;
	}

	// The PlayerPrefs key of each RewardType and the default that AchievementsManager.GetReward
	// reads it with.
	private static readonly string[] rewardKeys = { "scoreFactor", "score5", "coinsTotal", "headstarts", "megaHeadstarts", "shields" };
	private static readonly int[] rewardDefaults = { 0, 1, 500, 1, 1, 1 };

	public static MissionManager instance;

	private List<Reward> rewards;
	private List<Mission[]> ranks;
	// The part of this run's counters already added to each mission's saved progress.
	private int[] counted = new int[3];

	void Awake()
	{
		instance = this;
		rewards = new List<Reward>();
		ranks = new List<Mission[]>();

		foreach (XmlNode rankNode in Data.instance.Xml.SelectSingleNode("/data/ranks").ChildNodes)
		{
			Reward reward = new Reward();
			reward.type = (RewardType)rankNode.getIntAttribute("reward");
			reward.value = rankNode.getIntAttribute("value");
			rewards.Add(reward);

			Mission[] missions = new Mission[3];
			for (int i = 0; i < 3; i++)
			{
				XmlNode missionNode = rankNode.ChildNodes[i];
				missions[i] = new Mission();
				missions[i].type = (Stats.CounterType)System.Enum.Parse(typeof(Stats.CounterType), missionNode.getStringAttribute("type"));
				missions[i].requirement = missionNode.getIntAttribute("requirement");
				missions[i].skipCost = missionNode.getIntAttribute("skip");
			}
			ranks.Add(missions);
		}
	}

	void Update()
	{
		if (Stats.instance != null)
		{
			UpdateInfo();
		}
	}

	/// <summary>
	/// The end of a run adds its counts, like a revive.
	/// </summary>
	void OnDestroy()
	{
		UpdateProgress();
	}

	/// <summary>
	/// Rank N uses the node N-1 of /data/ranks, wrapping past the last.
	/// </summary>
	public Mission getMission(int i)
	{
		return ranks[(PlayerPrefs.GetInt("rankTotal", 1) - 1) % ranks.Count][i];
	}

	/// <summary>
	/// In a run, a mission whose count reaches its requirement is completed at once; the third one
	/// raises Stats.RanksUp, and the rank popup after the run moves on to the next rank.
	/// </summary>
	public void UpdateInfo()
	{
		if (Stats.instance == null)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			if (!CheckCompleted(i) && CheckProgress(i) >= GetRequirement(i) && CompleteMission(i))
			{
				Stats.instance.RanksUp++;
			}
		}
	}

	private int RunCount(int i)
	{
		if (Stats.instance == null)
		{
			return 0;
		}
		int count = Stats.instance.counters[getMission(i).type];
		// Stats.Revive restarts the counters, all but the coins.
		if (count < counted[i])
		{
			counted[i] = 0;
		}
		return count - counted[i];
	}

	public int CheckProgress(int i)
	{
		return Mathf.Min(PlayerPrefs.GetInt("missionProgress" + i, 0) + RunCount(i), GetRequirement(i));
	}

	public int GetRequirement(int i)
	{
		return getMission(i).requirement;
	}

	public int GetSkipCost(int i)
	{
		return getMission(i).skipCost;
	}

	public bool CheckCompleted(int i)
	{
		return PlayerPrefs.GetInt("isMissionCompleted" + i, 0) == 1;
	}

	public string GetDescription(int i)
	{
		return string.Format(LanguagePack.GetTranslatedString("TID_MISSION_" + getMission(i).type.ToString().ToUpper()), GetRequirement(i));
	}

	/// <summary>
	/// Returns true when all three missions are done.
	/// </summary>
	public bool CompleteMission(int i)
	{
		PlayerPrefs.SetInt("isMissionCompleted" + i, 1);
		return CheckCompleted(0) && CheckCompleted(1) && CheckCompleted(2);
	}

	/// <summary>
	/// Adds this run's counts to the saved progress of the unfinished missions, once each.
	/// </summary>
	public void UpdateProgress()
	{
		for (int i = 0; i < 3; i++)
		{
			if (!CheckCompleted(i))
			{
				int count = RunCount(i);
				PlayerPrefs.SetInt("missionProgress" + i, PlayerPrefs.GetInt("missionProgress" + i, 0) + count);
				counted[i] += count;
			}
		}
	}

	/// <summary>
	/// Grants the current rank's reward and starts the next rank's missions with no progress.
	/// </summary>
	public void NextRank()
	{
		int rank = PlayerPrefs.GetInt("rankTotal", 1);
		Reward reward = NextReward(rank - 1);
		int key = (int)reward.type;
		// IncreaseMulti adds 1 whatever the value, as the achievements' does.
		PlayerPrefs.SetInt(rewardKeys[key], PlayerPrefs.GetInt(rewardKeys[key], rewardDefaults[key]) + (reward.type == RewardType.IncreaseMulti ? 1 : reward.value));

		PlayerPrefs.SetInt("rankTotal", rank + 1);
		for (int i = 0; i < 3; i++)
		{
			PlayerPrefs.SetInt("currentMission" + i, (int)getMission(i).type);
			PlayerPrefs.SetInt("isMissionCompleted" + i, 0);
			PlayerPrefs.SetInt("missionProgress" + i, 0);
			counted[i] = Stats.instance != null ? Stats.instance.counters[getMission(i).type] : 0;
		}
	}

	public Reward NextReward(int index)
	{
		return rewards[index % rewards.Count];
	}

	/// <summary>
	/// The pickups of the unfinished missions that count one.
	/// </summary>
	private List<GameObject> MissionPowerUps()
	{
		List<GameObject> powerUps = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			if (CheckCompleted(i))
			{
				continue;
			}
			switch (getMission(i).type)
			{
				case Stats.CounterType.CoinRush:
					powerUps.Add(PickUps.instance.coinRush);
					break;
				case Stats.CounterType.DoubleCoins:
				case Stats.CounterType.CoinsWithDouble:
					powerUps.Add(PickUps.instance.coinMulti);
					break;
				case Stats.CounterType.MagnetStart:
				case Stats.CounterType.CoinsWithMagnet:
					powerUps.Add(PickUps.instance.magnet);
					break;
				case Stats.CounterType.Score10:
					powerUps.Add(PickUps.instance.scoreMulti);
					break;
				case Stats.CounterType.Mystery:
					powerUps.Add(PickUps.instance.mysteryBox);
					break;
			}
		}
		return powerUps;
	}

	public bool isAnyMissionPowerUp
	{
		get
		{
			return MissionPowerUps().Count > 0;
		}
	}

	public GameObject drawMissionPowerUp()
	{
		List<GameObject> powerUps = MissionPowerUps();
		return powerUps[Random.Range(0, powerUps.Count)];
	}
}
