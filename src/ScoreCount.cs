/*
 * End-of-run results screen. OnEnable takes the run's final coins and score from Stats, sets the
 * shown totals to zero, spawns the current fish model inside the panel and plays its idle
 * animation on unscaled time. Update then counts the totals up in decreasing steps using real
 * time, so it works while the game is paused. The coins are already saved, so the total coins
 * label starts at the saved total minus this run and climbs back to it. Resume reloads the active
 * scene and Exit loads Menu, each after setting the time scale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreCount : MonoBehaviour
{
	public UILabel coinsText;
	public UILabel scoreText;
	public UILabel totalCoinsText;
	public GameObject LoadingPanel;
	
	public GameObject NewAchievements;
	public GameObject achievements;
	
	public UILabel availabeleNumberLabel;

	private UIPanel mainPanel;

	private int coinsTotal;
	private int coinsTotal2;
	private int coinsCurrent;

	private int scoreTotal;
	private int scoreCurrent;

	private float deltaTime;
	private float coinsCounter;
	private float scoreCounter;

	private AudioSource sound;

	void OnEnable()
	{
		mainPanel = GetComponent<UIPanel>();
		mainPanel.alpha = 0f;

		deltaTime = Time.realtimeSinceStartup;

		coinsCounter = 0f;
		coinsTotal = 0;
		coinsCurrent = Stats.instance.FinalCoins;

		scoreCounter = 0f;
		scoreTotal = 0;
		scoreCurrent = Stats.instance.FinalScore;
		
		// Example: 1500 saved and 300 earned this run start the label at 1200 and end it at 1500.
		coinsTotal2 = PlayerPrefs.GetInt("coinsTotal", 500) - coinsCurrent;

		coinsText.text = coinsTotal.ToString();
		totalCoinsText.text = coinsTotal2.ToString();
		scoreText.text = scoreTotal.ToString();

		// The fish prefab is loaded from Resources by the fish name.
		GameObject player = Instantiate(Resources.Load(PlayerInit.instance.FishName, typeof(GameObject))) as GameObject;
		player.transform.parent = transform;
		// The whole model is put on this panel's layer, children included.
		SetLayerRecursively(player, gameObject.layer);

		player.transform.localPosition = new Vector3(25, -70, 200);
		player.transform.localEulerAngles = new Vector3(20, 215, 0);
		player.transform.localScale = Vector3.one * 200;

		Animator animator = player.GetComponentInChildren<Animator>();
		// Unscaled time lets the idle animation play while the time scale is zero.
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		animator.SetTrigger("idle");

		sound = GetComponent<AudioSource>();
		
		int achievementsNumber = PlayerPrefs.GetInt ("availableAchievements", 0);
		if (achievementsNumber> 0) {
			NewAchievements.SetActive(true);
			availabeleNumberLabel.text = achievementsNumber.ToString();
		}
		else
			NewAchievements.SetActive(false);
	}
	private void SetLayerRecursively(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ExitButton();
		}
		// deltaTime stores the last frame's timestamp between frames and holds elapsed real
		// seconds here.
		deltaTime = Time.realtimeSinceStartup - deltaTime;
		coinsCounter += deltaTime;
		// The first step waits a full second; resetting the counter to 0.95 then allows one step
		// about every 0.05 s.
		if(coinsCounter > 1f && coinsCurrent > 0)
		{
			// The step is the largest of 1000, 100, 10 or 1 that is strictly smaller than the
			// remainder: 1234 goes 234, 134, 34, 24, 14, 4, then down by ones.
			if(coinsCurrent > 1000)
			{
				coinsCurrent -= 1000;
				coinsTotal += 1000;
				coinsTotal2 += 1000;
			}
			else if(coinsCurrent > 100)
			{
				coinsCurrent -= 100;
				coinsTotal += 100;
				coinsTotal2 += 100;
			}
			else if(coinsCurrent > 10)
			{
				coinsCurrent -= 10;
				coinsTotal += 10;
				coinsTotal2 += 10;
			}
			else
			{
				coinsCurrent -= 1;
				coinsTotal += 1;
				coinsTotal2 += 1;
			}
			coinsText.text = coinsTotal.ToString();
			totalCoinsText.text = coinsTotal2.ToString();
			coinsCounter = 0.95f;
		}
		scoreCounter += deltaTime;
		if(scoreCounter > 1f && scoreCurrent > 0)
		{
			// Score uses the same rule with steps from 1,000,000 down to 1.
			if(scoreCurrent > 1000000)
			{
				scoreCurrent -= 1000000;
				scoreTotal += 1000000;
			}
			else if(scoreCurrent > 100000)
			{
				scoreCurrent -= 100000;
				scoreTotal += 100000;
			}
			else if(scoreCurrent > 10000)
			{
				scoreCurrent -= 10000;
				scoreTotal += 10000;
			}
			else if(scoreCurrent > 1000)
			{
				scoreCurrent -= 1000;
				scoreTotal += 1000;
			}
			else if(scoreCurrent > 100)
			{
				scoreCurrent -= 100;
				scoreTotal += 100;
			}
			else if(scoreCurrent > 10)
			{
				scoreCurrent -= 10;
				scoreTotal += 10;
			}
			else
			{
				scoreCurrent -= 1;
				scoreTotal += 1;
			}
			scoreText.text = scoreTotal.ToString();
			scoreCounter = 0.95f;
			// The tick sound is restarted on a score step only when it has finished.
			if (sound != null && !sound.isPlaying)
			{
				sound.Play();
			}
		}

		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * deltaTime);
		deltaTime = Time.realtimeSinceStartup;
	}

	void ResumeButton()
	{
		NGUITools.SetActive(gameObject, false);
		NGUITools.SetActive(LoadingPanel, true);
		// Time scale goes back to 1 before the scene loads.
		TimeManager.instance.SetTimeScale(1f);

		// Reloads the current scene by build index to play again.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	void ExitButton()
	{
		NGUITools.SetActive(gameObject, false);
		NGUITools.SetActive(LoadingPanel, true);

		TimeManager.instance.SetTimeScale(1f);
		
		SceneManager.LoadScene("Menu");
	}
	
	void NewAchievementsOnClick()
	{
		this.gameObject.SetActive (false);
		achievements.SetActive (true);
	}
}
