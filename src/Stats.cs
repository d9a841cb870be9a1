/*
 * Keeps one run's score, coins and event counters, shows them on HUD labels and adds the run
 * totals to PlayerPrefs. Awake fills counters with a zero for each CounterType and publishes the
 * instance. Start reads the score factor from PlayerInit, so PlayerInit.instance must exist by
 * then. Update grows the score by the current multiplier per second, and AddCoins feeds coins in.
 * Revive and OnDestroy both write survive time and coins, and savedCoins keeps coins from being
 * counted twice.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Stats : MonoBehaviour
{
	public enum CounterType
	{
		CoinRush,
		Coins,
		CoinsWithDouble,
		CoinsWithMagnet,
		Die,
		DoubleCoins,
		Headstart,
		MagnetStart,
		Score10,
		Score5,
		Mystery,
		Pickup,
		ShieldStart,
		SuperHeadstart,
		TakeDown,
		Jump,
		Dive,
		Score,
	}

	public static Stats instance = null;
	public UILabel scoreText;
	public UILabel coinsText;
	public UILabel scoreMultiText;
	public bool isDead = false;
	public AudioSource newHighScoreSound;
    public AudioSource newMysteryBoxSound;

	public Dictionary<CounterType, int> counters = null;

	private float surviveTimeCounter = 0.0f;
	private float currentScore = 0.0f;
	private int previousScoreMulti = -1;
	private float currentCoins = 0.0f;
	/// <summary>
	/// Coins already written to statsCoinsCounter by Revive; they are subtracted on the next write.
	/// </summary>
	private int savedCoins = 0;
	private int scoreFactor = 0;
	private int ranksUp = 0;
	private int mysteryBoxes = 0;
	private int finalScore;
	private int finalCoins;

	public bool isNewHighScore { get; set; }

	void Awake()
	{
		counters = new Dictionary<CounterType, int>();
		Array values = Enum.GetValues(typeof(CounterType));
		
		foreach(CounterType value in values)
		{
			counters.Add(value, 0);
		}
	
		instance = this;
	}

	void Start ()
	{
		surviveTimeCounter = 0.0f;
		currentScore = 0.0f;
        // Base 1 plus the fish's factor plus a stored bonus; with both at 0 the multiplier starts
        // at x1.
        scoreFactor = 1 + PlayerInit.instance.FishScoreFactor + PlayerPrefs.GetInt("scoreFactor",0);
		// -1 makes the first Update write both labels even when score and coins are 0; the
		// FinalScore and FinalCoins getters report it as 0.
		finalScore = -1;
		finalCoins = -1;
		isNewHighScore = false;
	}
	
	public void ResetCounters()
	{
		Array values = Enum.GetValues(typeof(CounterType));
		foreach(CounterType value in values)
		{
			if(counters.ContainsKey(value))
			{
				counters[value] = 0;
			}
		}
		
		surviveTimeCounter = 0.0f;
		currentCoins = 0.0f;
		savedCoins = 0;
		currentScore = 0.0f;
	}
	
	public void Revive()
	{
		Array values = Enum.GetValues(typeof(CounterType));
		foreach(CounterType value in values)
		{
			if(counters.ContainsKey(value))
			{
				counters[value] = 0;
			}
		}
		
		// All counters restart for the revived run except Coins, which keeps the run's total so
		// far.
		counters[CounterType.Coins] = (int)currentCoins;

		PlayerPrefs.SetInt("statsSurviveTimeCounter",(int)surviveTimeCounter + PlayerPrefs.GetInt("statsSurviveTimeCounter",0));
		PlayerPrefs.SetInt("timePerRank",PlayerPrefs.GetInt("timePerRank",0) + (int)surviveTimeCounter);
		// The coins saved so far are left out when OnDestroy adds the run's coins.
		PlayerPrefs.SetInt("statsCoinsCounter",counters[CounterType.Coins] - savedCoins + PlayerPrefs.GetInt("statsCoinsCounter",0));
		savedCoins = counters[CounterType.Coins];
		// Restarting at zero keeps OnDestroy from adding these seconds a second time; the
		// fractions dropped by the int casts are lost.
		surviveTimeCounter = 0.0f;
	}

	void Update()
	{
		// No scoring while dead, in the first 3 seconds after the scene loads, or while the
		// tutorial flag is still 0.
		if(isDead || Time.timeSinceLevelLoad < 3.0f || PlayerPrefs.GetInt("tutorial",0)==0)
			return;

		// At 1.5 times minSpeed, speedDiff is 5, so with scoreFactor 1 the multiplier is x6, or
		// x16 while the score multiplier pickup is active.
		float speedDiff = 10 * ((Movement.instance.CurrentSpeed / Movement.instance.minSpeed) - 1.0f);
		int sf=(int)speedDiff + scoreFactor;
		if(PickUps.instance.IsScoreMultiActive()) 
		{
			if(previousScoreMulti != (sf + 10))
			{   
				previousScoreMulti = sf + 10;
				scoreMultiText.text ="x" + previousScoreMulti;
			}
		}
		else if(previousScoreMulti != sf) 
		{
			previousScoreMulti= sf;
			scoreMultiText.text ="x" + previousScoreMulti;
		}
		// Score and survive time only grow once Enemies reports a negative tutorial step.
		if(Enemies.instance.TutorialStep < 0)
		{	
			// At x6 for 2 seconds the score grows by 12.
			currentScore = currentScore + previousScoreMulti * Time.deltaTime;
			surviveTimeCounter +=  Time.deltaTime;
		}

		if(finalScore != (int)currentScore)
		{
			finalScore = (int)currentScore;

			scoreText.text = finalScore.ToString();
			// Counts changes of the whole score, at most one per frame, not points.
			counters[CounterType.Score] += 1;
		}
		if(finalCoins != (int)currentCoins)
		{
			finalCoins = (int)currentCoins;
			coinsText.text = finalCoins.ToString();
		}
	}

	public void AddCoins(float coins)
	{
		if(isDead)
		{
			return;
		}		

		// FishCoinFactor is a percentage bonus: 1 coin with factor 20 becomes 1.2, and 2.4 with
		// double coins active.
		coins += coins * PlayerInit.instance.FishCoinFactor / 100.0f;

		if(PickUps.instance.IsCoinMultiActive())
		{
			coins *= 2.0f;

			counters[CounterType.CoinsWithDouble] += 1;
		}
		currentCoins = currentCoins + coins;

		// The counter holds the truncated total; fractions stay in currentCoins.
		counters[CounterType.Coins] = (int)currentCoins;
	}
	
	void OnDestroy()
	{
		PlayerPrefs.SetInt("statsSurviveTimeCounter",(int)surviveTimeCounter + PlayerPrefs.GetInt("statsSurviveTimeCounter",0));
		PlayerPrefs.SetInt("timePerRank", PlayerPrefs.GetInt("timePerRank", 0) + (int)surviveTimeCounter);

		PlayerPrefs.SetInt("statsCoinsCounter",counters[CounterType.Coins] - savedCoins + PlayerPrefs.GetInt("statsCoinsCounter",0));
	}
	
	public int CurrentScore
	{
		get
		{
			return (int)currentScore;
		}
	}
	
	public int FinalScore
	{
		get
		{
			return finalScore > 0 ? finalScore : 0;
		}
	}
	
	public int FinalCoins
	{
		get
		{
			return finalCoins > 0 ? finalCoins : 0;
		}
	}
	public int RanksUp
	{
		get
		{
			return ranksUp;
		}
		set
		{
			ranksUp = value;
		}
	}
	public int MysteryBoxes
	{
		get
		{
			return mysteryBoxes;
		}
		set
		{
			mysteryBoxes = value;
		}
	}
	public int ScoreFactor
	{
		get
		{
			return scoreFactor;
		}
		set
		{
			scoreFactor = value;
		}
	}
	public int SurviveTimeCounter
	{
		get
		{
			return (int)surviveTimeCounter;
		}
	}
}
