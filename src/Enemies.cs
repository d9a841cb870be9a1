/*
 * Spawns the rows of obstacles, coins and power-ups ahead of the player. Each row is a text line
 * taken from a queue. The queue is first filled from set names listed in a scenario file, then
 * refilled by a weighted draw from the XML set list whenever it runs dry. Update either runs the
 * scripted tutorial, which spawns fixed rows by distance travelled and replays a step after a
 * failure, or spawns one queued row each time a speed-scaled timer expires. Rows are placed
 * spawnOffset units ahead on three lanes, coins come from a recycling pool, and nothing spawns
 * while Stats reports the player dead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class Enemies : MonoBehaviour {
	public static Enemies instance;
	public List<WorldObstacles> worlds;
	public TextAsset levelScenarioFile;

	/// <summary>
	/// tutorialStep runs from 0 up to maxTutorialSteps during the tutorial and is -1 once the
	/// tutorial is over or skipped. tutorialDistance is the distance left to the last tutorial row
	/// and goes negative once the player has passed it.
	/// </summary>
	public const int maxTutorialSteps = 5;
	private int tutorialStep;
	private float tutorialDistance;

	//enemy spawn data
	private const float defaultSpawnOffset = 160f;
	public float spawnOffset;
	
	private const float defaultSpawnTime = 0.8f;
	public float spawnTime;

	//coins types
	private enum CoinsType { Null = '0', Straight = 'f', Powerup = 'p', ToLeft = 'L', ToRight = 'R', ToLeftToRight = 'l', ToRightToLeft = 'r', FromLeft = 'i', FromRight = 'j', FromLeftToRight = 'I', FromRightToLeft = 'J' }
	private const int coinRange = 4; //number of coins at one side of central coin
	private const float coinsDistance = 4f;

	//coins spawn data
	private float timer;
	private Queue<GameObject> coinPool;

	//level spawn data
	private Queue<string> levelScenario;

	private struct LevelSet {
		public string name;
		public int number;
		public int frequency;
	}

	private List<LevelSet> levelSets;
	private int sumOfFrequencies;
	private int worldIndex;

	//powerup data
	private const float maxPowerUpTimer = 30f;
	private float powerUpTimer;

  //line shift data, 1=3rd world width (units)
	private static readonly float[] laneShift = new float[]{ -2f, 0f, 2f };
  private static readonly string[] lineSeparators = new string[]{ "\r\n", "\r", "\n" };

  /// <summary>
  /// isRepeatTutorial marks a failed tutorial step for replay; isWaitForRepeatTutorial allows at
  /// most one such mark per spawned row.
  /// </summary>
  private bool isRepeatTutorial = true;
  private bool isWaitForRepeatTutorial = true;

  void Awake() {
		instance = this;

		//set enemy and coins spawning
		if(spawnOffset<=0f) {
			spawnOffset = defaultSpawnOffset;
		}
		if(spawnTime<=0f) {
			spawnTime = defaultSpawnTime;
		}

		powerUpTimer = maxPowerUpTimer;
	}

	void Start() {
		//setup all collections or basic data
		foreach(WorldObstacles world in worlds) {
			world.Init();
		}
		InitCoins();
		InitTutorial();
		InitLevelSets();
		InitLevelScenario();
	}

	public void Revive() {
		foreach(WorldObstacles world in worlds) {
			world.Init();
		}
		InitCoins();
	}

	private void InitCoins() {
		if(coinPool!=null) {
			while(coinPool.Count>0) {
				Destroy(coinPool.Dequeue());
			}
		}
		coinPool = new Queue<GameObject>();
	}

	private void InitTutorial() {
		// A completed tutorial is skipped entirely (step -1); with swipe disabled, play starts at
		// the last step, 4.
		if(PlayerPrefs.GetInt("tutorial", 0)==0) {
			if(PlayerPrefs.GetInt("isSwipeDisabled", 0)==1) {
        tutorialStep = maxTutorialSteps - 1;
			} else {
				tutorialStep = 0;
			}
		} else {
			tutorialStep = -1;
		}
    isRepeatTutorial = false;
	}

	private string loadTXTFile(string filename) {
		TextAsset textAsset = (TextAsset) Resources.Load(filename);
		return textAsset.text;
	}

	private void InitLevelSets() {
		XmlNode node = Data.instance.Xml.SelectSingleNode("/data/sets");
		LevelSet levelSet;

		sumOfFrequencies = 0;
		levelSets = new List<LevelSet>();
		foreach(XmlNode childNode in node.ChildNodes) {
			levelSet = new LevelSet();
			levelSet.name = childNode.getStringAttribute("name");
			levelSet.number = childNode.getIntAttribute("number");
			levelSet.frequency = childNode.getIntAttribute("frequency");
			levelSets.Add(levelSet);
			sumOfFrequencies += levelSet.frequency;
		}
	}

	private void InitLevelScenario() {
		levelScenario = new Queue<string>();
		string[] levels = null;

		// Each non-empty line of the scenario file names a set. Names with no matching set are
		// skipped, and each match queues the lines of one random variant of that set.
		levels = levelScenarioFile.text.Split(lineSeparators, StringSplitOptions.RemoveEmptyEntries);
		if(levels!=null) {
			foreach(string level in levels) {
				foreach(LevelSet levelSet in levelSets) {
					if(level==levelSet.name) {
						InitLevelLines(levelSet);
						break;
					}
				}
			}
		} else {
			//draw levelSet
			LevelSet levelSet = levelSets[UnityEngine.Random.Range(0,levelSets.Count)];
			InitLevelLines(levelSet);
		}


	}

	private void InitLevelLines(LevelSet levelSet) {
		// Variant numbers run from 1 to number, so a set with number 3 loads Sets/<name>1, 2 or 3
		// from Resources. A failed load is only logged and queues nothing.
		string levelSetSource = "Sets/" + levelSet.name + (UnityEngine.Random.Range(0, levelSet.number)+1).ToString();
		try {
			string levelSetContent = loadTXTFile(levelSetSource);
			string[] lines = levelSetContent.Split(lineSeparators, StringSplitOptions.RemoveEmptyEntries);
			foreach(string line in lines) {
				levelScenario.Enqueue(line);
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
	}

	void Update () {
		if(Stats.instance.isDead) {
			return;
		}
		if(tutorialStep>-1) {
			UpdateTutorial();
		} else {
			UpdateGameplay();
		}
	}

	private void UpdateTutorial() {
    tutorialDistance -= Time.deltaTime * Movement.instance.BasicSpeed;

    if (tutorialStep < maxTutorialSteps)
    {
      // Once the row is passed, the step is judged. On a failure the step goes back by one so the
      // next spawn repeats the row, and both flags are cleared so the failure counts only once.
      if (tutorialDistance < 0)
      {
        CheckRepeatTutorial();

        if (isRepeatTutorial && isWaitForRepeatTutorial)
        {
          tutorialStep--;
          isWaitForRepeatTutorial = false;
          isRepeatTutorial = false;
        }
      }

      // With the default offset of 160, the next row spawns 8 units after the last one is passed
      // and lands 80 units ahead; the step advances unless a replay is still pending.
      if (tutorialDistance < -0.05f * spawnOffset)
      {
        isWaitForRepeatTutorial = true;

        if (!isRepeatTutorial)
        {
          tutorialDistance = 0.5f * spawnOffset;
          SpawnTutorialLine();
          if (tutorialStep < maxTutorialSteps)
          {
            tutorialStep++;
          }
        }
      }
    }
    else
    {
      EndTutorial();
    }
  }

  private void CheckRepeatTutorial()
  {
    if (isWaitForRepeatTutorial)
    {
      if (PlayerInit.instance.Fish.transform.position.y > 0)
      {
        // By now tutorialStep is already one past the row just passed, so step 1 judges row 0, and
        // so on. While the player's y is above 0, row 0 fails with x below 2, row 1 with x above
        // -2, and row 2 fails always.
        if ((tutorialStep == 1 && PlayerInit.instance.Fish.transform.position.x < 2) || (tutorialStep == 2 && PlayerInit.instance.Fish.transform.position.x > -2) || tutorialStep == 3)
        {
          isRepeatTutorial = true;
        }
      }
    }
  }

  private void EndTutorial()
  {
    if (tutorialStep == maxTutorialSteps && PickUps.instance.IsNitroActive())
    {
      tutorialStep = -1;
      // A zero timer makes the first gameplay row spawn on the next frame, and the PlayerPrefs
      // flag keeps later runs out of the tutorial.
      timer = 0.0f;

      PlayerPrefs.SetInt("tutorial", 1);
    }
  }

	private void UpdateGameplay() {
		worldIndex = TrackBuilder.instance.CurrentWorld;
		if(worldIndex>=worlds.Count) { //probably shouldn't happen, so maybe this condition could be removed to optimise a little
			worldIndex = 0;
		}
		timer -= Time.deltaTime;
		powerUpTimer -= Time.deltaTime;
		if(timer<0) {
			// The interval shrinks as speed grows, so rows stay spawnTime × minSpeed units apart:
			// with 0.8 s, minSpeed 20 and BasicSpeed 40 the interval is 0.4 s, and the spacing is
			// 16 units either way.
			timer = spawnTime * Movement.instance.minSpeed / Movement.instance.BasicSpeed;
			//normal spawn
			SpawnLevelLine();
		}
	}

	public void RepeatTutorial()
  {
    // Clears obstacles within 1000 units of the player, and marks a replay only while one may
    // still be recorded for this row.
    Explode(1000f);
    if (isWaitForRepeatTutorial)
    {
      isRepeatTutorial = true;
    }
  }

	private void SpawnTutorialLine() {
		Vector3 localShift;
		Vector3 forwardShift = Vector3.forward * (PlayerInit.instance.transform.position.z + tutorialDistance);

		// Wide obstacles sit at x -1, between the left and middle lanes, or at x 1, between the
		// middle and right lanes; steps 2 and 3 also add a single obstacle at x 2. Step 4 spawns
		// nothing but still shows its popup.
		switch(tutorialStep) {
			case 0:
				localShift = Vector3.right * (laneShift[1] - 1f);
				SpawnTutorialWideObstacle(localShift + forwardShift, WorldObstacles.Type.Short);
				break;
			case 1:
				localShift = Vector3.right * (laneShift[2] - 1f);
				SpawnTutorialWideObstacle(localShift + forwardShift, WorldObstacles.Type.Short);
				break;
			case 2:
				localShift = Vector3.right * laneShift[2];
				SpawnTutorialObstacle(localShift + forwardShift, WorldObstacles.Type.Floating);
				localShift = Vector3.right * (laneShift[1] - 1f);
				SpawnTutorialWideObstacle(localShift + forwardShift, WorldObstacles.Type.Floating);
				break;
			case 3:
				localShift = Vector3.right * laneShift[2];
				SpawnTutorialObstacle(localShift + forwardShift, WorldObstacles.Type.Short);
				localShift = Vector3.right * (laneShift[1] - 1f);
				SpawnTutorialWideObstacle(localShift + forwardShift, WorldObstacles.Type.Short);
				break;
		}
		TutPopup.instance.ActivateStep(tutorialStep);
	}

	void SpawnTutorialObstacle(Vector3 position, WorldObstacles.Type type) {
		GameObject obstacle = worlds[worldIndex].GetObstacle(type);
		obstacle.transform.position = position;
		obstacle.transform.rotation = Quaternion.identity;
	}

	void SpawnTutorialWideObstacle(Vector3 position, WorldObstacles.Type type) {
		GameObject obstacle = worlds[worldIndex].GetWideObstacle(type);
		obstacle.transform.position = position;
		obstacle.transform.rotation = Quaternion.identity;
	}

	private void SpawnLevelLine() {
		string line;
		if(levelScenario.Count<1) {
			int setIndex = DrawSetIndex();
			LevelSet levelSet = levelSets[setIndex];
			InitLevelLines(levelSet);
		}
		line = levelScenario.Dequeue();
		SpawnLine(line);
	}

	private int DrawSetIndex() {
		//draw set on probabilities
		int drawResult = -1;
		int levelSum = 0;
		// Weighted pick: with weights 5, 3 and 2 the draw runs from 0 to 9, so 0–4 picks set 0,
		// 5–7 picks set 1 and 8–9 picks set 2.
		int drawNumber = UnityEngine.Random.Range(0,sumOfFrequencies);
		foreach (LevelSet levelSet in levelSets)
		{
			drawResult++;
			levelSum += levelSet.frequency;
			if (drawNumber < levelSum)
			{
				return drawResult;
			}
		}
		return 0;
	}

  private void SpawnLine(string levelLine)
  {
    // Characters 0–2 are obstacle codes for lanes at x -2, 0 and 2, and character 3 is not read.
    // Each character from 4 on is a coin code placed in lane i-4, with its height taken from that
    // lane's obstacle code.
    for (int i = 0; i < levelLine.Length; i++)
    {
      if (i < 3)
      {
        WorldObstacles.Type type = (WorldObstacles.Type)levelLine[i];
        if (type != WorldObstacles.Type.Null && type != WorldObstacles.Type.Down && type != WorldObstacles.Type.Up)
        {
          // Two equal neighbouring codes, other than trampoline or booster, make one wide obstacle
          // across both lanes. Three equal bridge codes starting at lane 0 make one bridge. In
          // both cases i then skips the lanes already used.
          if (i < 2 && type != WorldObstacles.Type.Trampoline && type != WorldObstacles.Type.Booster && (int)type == levelLine[i + 1])
          {
            if (i < 1 && type == WorldObstacles.Type.Bridge && (int)type == levelLine[i + 2])
            {
              //spawn bridge
              SpawnBridgeEnemy();
              i += 2;
            }
            else
            {
              //spawn wide enemy
              SpawnWideEnemy(type, i);
              i++;
            }
          }
          else if (type == WorldObstacles.Type.Mill)
          {
            SpawnMillEnemy(i);
          }
          else
          {
            //spawn standard obstacle
            SpawnEnemy(type, i);
          }
        }
      }
      else if (i > 3)
      {
        CoinsType coin = (CoinsType)levelLine[i];
        WorldObstacles.Type type = (WorldObstacles.Type)levelLine[i - 4];
        //spawn collectible
        SpawnCollectible(coin, i - 4, type);
      }
    }
  }

	private void SpawnEnemy(WorldObstacles.Type type, int lane) {
		GameObject obstacle = null;
		try {
			obstacle = worlds[worldIndex].GetObstacle(type);
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		SetEnemyPosition(obstacle, type, laneShift[lane]);
	}

	private void SpawnWideEnemy(WorldObstacles.Type type, int lane) {
		GameObject obstacle = null;
		try {
			obstacle = worlds[worldIndex].GetWideObstacle(type);
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		// Shifted 1 to the right of its first lane: lanes 0 and 1 give x -1, halfway between -2
		// and 0.
		SetEnemyPosition(obstacle, type, laneShift[lane] + 1f);
	}

	private void SpawnBridgeEnemy() {
		GameObject obstacle = null;
		try {
			obstacle = worlds[worldIndex].GetBridgeObstacle();
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		SetEnemyPosition(obstacle, WorldObstacles.Type.Bridge, laneShift[1]);
	}

	private void SpawnMillEnemy(int lane) {
		GameObject obstacle = null;
		try {
			obstacle = worlds[worldIndex].GetMillObstacle();
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		SetEnemyPosition(obstacle, WorldObstacles.Type.Mill, laneShift[lane]);
		// Mills in the middle or right lane are turned 180 degrees about Y; mills in the left lane
		// keep the default facing.
		if(lane>0) {
			obstacle.transform.eulerAngles = 180f*Vector3.up;
		} else {
			obstacle.transform.eulerAngles = Vector3.zero;
		}
	}

	private void SetEnemyPosition(GameObject enemy, WorldObstacles.Type type, float shift) {
		if(enemy != null) {
			// Placed at y 0, spawnOffset ahead of the player. The body is reset to kinematic
			// because a smash or side hit may have made it dynamic.
			enemy.transform.position = Vector3.right * shift + Vector3.forward * (PlayerInit.instance.transform.position.z + spawnOffset);
			enemy.transform.rotation = Quaternion.identity;
			Rigidbody rigidbody = enemy.GetComponent<Rigidbody>();
			if(rigidbody!=null) {
				rigidbody.isKinematic = true;
			}
			//move dynamic obstacle a little
			if(type==WorldObstacles.Type.Dynamic) {
				// Dynamic obstacles start closer by ratio × spawnOffset; for example, ratio 0.25
				// with an offset of 160 gives 40 units.
				float distance = -(enemy.GetComponent<BotCar>().ratio*spawnOffset);
				enemy.transform.Translate(distance*Vector3.forward);
			}
		}
	}

	private void SpawnCollectible(CoinsType type, int pos, WorldObstacles.Type obstacle) {
		float coinsOffset = PlayerInit.instance.transform.position.z + spawnOffset;
		Vector3 forwardOffset = Vector3.forward * coinsOffset;
		Vector3 rightOffset = Vector3.right * laneShift[pos];
		if(type==CoinsType.Powerup) {
			SpawnPowerUp(obstacle, rightOffset, forwardOffset);
		} else if(type != CoinsType.Null) {
			SpawnCoins(type, obstacle, rightOffset, coinsOffset);
		}
	}

  private void SpawnCoins(CoinsType type, WorldObstacles.Type obstacle, Vector3 rightOffset, float forwardOffsetRatio)
  {

    // Nine coins, i from -4 to 4, spaced 4 units apart from 16 units before to 16 units beyond the
    // row's line.
    for (int i = -coinRange; i <= coinRange; i++)
    {
      Vector3 backwardsOffset = Vector3.forward * (forwardOffsetRatio + coinsDistance * i);
      Vector3 lateralOffset = GetCoinRightOffset(type, i);
      Vector3 heightOffset = GetCoinUpOffset(obstacle, i);

      GameObject coin = SpawnCoin();
      coin.transform.position = rightOffset + backwardsOffset;
      coin.transform.Translate(lateralOffset + heightOffset);
    }
  }

  private Vector3 GetCoinRightOffset(CoinsType type, int i)
  {
    // GetRatioToAndFrom gives 0, 1 and 2 at i 0, 2 and 4. The single-direction patterns that apply
    // to i ≥ 0 keep the near half centred and drift the far half one lane sideways. The patterns
    // that apply to i ≤ 0 mirror this, with i -4 giving 2 and i 0 giving 0.
    if (type==CoinsType.ToRight && i>=0) {
			return Vector3.right*GetRatioToAndFrom(i);
		} else if(type==CoinsType.ToLeft && i>=0) {
			return Vector3.right*-GetRatioToAndFrom(i);
		} else if(type==CoinsType.FromRight && i<=0) {
			return Vector3.right*GetRatioToAndFrom(i);
		} else if(type==CoinsType.FromLeft && i<=0) {
			return Vector3.right*-GetRatioToAndFrom(i);
		} else if(type==CoinsType.ToRightToLeft && Mathf.Abs(i)<coinRange) {
			return Vector3.right*GetRatioToTo(i);
		} else if(type==CoinsType.ToLeftToRight && Mathf.Abs(i)<coinRange) {
			return Vector3.right* -GetRatioToTo(i);
		} else if(type==CoinsType.FromRightToLeft) {
			return Vector3.right*GetRatioFromTo(i);
		} else if(type==CoinsType.FromLeftToRight) {
			return Vector3.right*-GetRatioFromTo(i);
		}
		return Vector3.zero;
	}



  private Func<int, float> GetRatioToAndFrom = (i) =>
  {
    return 1f + Mathf.Cos((i - coinRange) * Mathf.PI / coinRange);
  };

  private Func<int, float> GetRatioToTo = (i) =>
  {
    return 1f + Mathf.Cos(i * Mathf.PI / 6f);
  };

  private Func<int, float> GetRatioFromTo = (i) =>
  {
    return Mathf.Sin(i * Mathf.PI / (2 * coinRange)) * 2;
  };

	private Vector3 GetCoinUpOffset(WorldObstacles.Type obstacle,int i) {
		if(obstacle==WorldObstacles.Type.Null || obstacle==WorldObstacles.Type.Booster) {
			return Vector3.zero;
		} else if(obstacle==WorldObstacles.Type.Down || obstacle==WorldObstacles.Type.Floating) {
			// A downward dip of depth 1 at the centre coin and 0 at both ends; dividing by 4f
			// keeps the arithmetic in floats.
			return -(1f-i/4f)*(1f+i/4f)*Vector3.up;
		} else if(obstacle==WorldObstacles.Type.Trampoline) {
			// Over a trampoline the near coins stay at 0 and the far ones rise to 0, 3.6 and 4.8
			// at i 0, 2 and 4. Any other obstacle gets an arc peaking at 6 over the centre coin.
			return (i>=0f?1.2f*i*(2f-i/4f):0f)*Vector3.up;
		}
		return 6f*(1f-i/4f)*(1f+i/4f)*Vector3.up;
	}

	private void SpawnPowerUp(WorldObstacles.Type obstacle, Vector3 rightOffset, Vector3 forwardOffset) {
		GameObject powerUp = null;
		Vector3 heightOffset = GetPowerUpUpOffset(obstacle);
		powerUp = GetRandomPowerUp();

		powerUp.transform.position = rightOffset+forwardOffset+heightOffset;
	}

	private Vector3 GetPowerUpUpOffset(WorldObstacles.Type obstacle) {
		if(obstacle==WorldObstacles.Type.Null || obstacle==WorldObstacles.Type.Booster) {
			return Vector3.zero;
		} else if(obstacle==WorldObstacles.Type.Down || obstacle==WorldObstacles.Type.Floating) {
			return -Vector3.up;
		} else if(obstacle==WorldObstacles.Type.Trampoline) {
			return Vector3.up;
		}
		return 5f*Vector3.up;
	}

	GameObject SpawnCoin() {
		GameObject coin = null;

		if(coinPool.Count>0) {
			//should give you first item in queue, but not remove it
			if(coinPool.Peek().transform.position.z < Camera.main.transform.position.z) {
				coin = coinPool.Dequeue();
			} else {
				coin = Instantiate(PickUps.instance.coin);
			}
		} else {
			coin = Instantiate(PickUps.instance.coin);
		}

		coinPool.Enqueue(coin);
		coin.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);

		return coin;
	}

	public void Explode(float radius = 70f) {
		// The sphere is centred on the track axis at the player's z; Bot and Obstacle objects
		// inside it are deactivated, not destroyed.
		Collider[] colliderArray = Physics.OverlapSphere(Vector3.forward * PlayerInit.instance.transform.position.z, radius);
		foreach(Collider collider in colliderArray) {
			if(collider.tag=="Bot" || collider.tag=="Obstacle") {
				collider.transform.gameObject.SetActive(false);
			}
		}
		PlayerInit.instance.destroyParticle.Play();
	}

	GameObject GetRandomPowerUp() {
		GameObject powerUp = null;

		// A mission power-up comes only once the countdown has run out and a mission wants one;
		// the countdown then restarts at 15–30 seconds.
		if(powerUpTimer <= 0 && MissionManager.instance.isAnyMissionPowerUp) {
			powerUpTimer = UnityEngine.Random.Range(15f, maxPowerUpTimer);
			powerUp = MissionManager.instance.drawMissionPowerUp();
		} else {
			// Otherwise the odds are 30% coin rush, 15% each for magnet, coin multiplier, score
			// multiplier and revive, and 5% each for random boost and mystery box.
			int draw = UnityEngine.Random.Range(0,100);
			if(draw < 30) {
				powerUp = PickUps.instance.coinRush;
			} else if(draw < 45) {
				powerUp = PickUps.instance.magnet;
			} else if(draw < 60) {
				powerUp = PickUps.instance.coinMulti;
			} else if(draw < 75) {
				powerUp = PickUps.instance.scoreMulti;
			} else if(draw < 90) {
				powerUp = PickUps.instance.revive;
			} else if(draw < 95) {
				powerUp = PickUps.instance.randomBoost;
			} else {
				powerUp = PickUps.instance.mysteryBox;
			}
		}

		powerUp = Instantiate(powerUp);
		return powerUp;
	}

	public int TutorialStep {
		get {
			return tutorialStep;
		}
	}

}
