/*
 * Fish selection screen. Awake reads cost, boost, score and coin values for each fish from the XML
 * data into fishStats. OnEnable loads the saved current fish, points MenuCamera at it and calls
 * UpdateButtons, which redraws the stat rows and buy or select buttons from fishStats and
 * PlayerPrefs. Buy, Select and NextFish change PlayerPrefs or currentFish and then redraw.
 * instance is set on enable, so it holds the Garage most recently enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Garage : MonoBehaviour
{
	public GameObject BuyButton;
	public GameObject BuyNowButton;
	public UILabel BuyNowLabel;
	public GameObject BuyButtonGray;
	public GameObject SelectButton;
	
	public List<UILabel> StatLabels;
	public UILabel reqCoinsLabel;
	public GameObject ReqPanel;

	public List<GameObject> Popups;
	
	public static Garage instance;
	
	private List<FishStat> fishStats;
	
	private int requiredCoins;
	private int currentFish;
	
	public struct FishStat
	{
		public int cost;
		public int boost;
		public int score;
		public int coin;
	}
	
	void Awake()
	{
		if (fishStats == null)
		{
			fishStats = new List<FishStat>();
		}

		XmlNode dataNode = Data.instance.Xml.SelectSingleNode("/data/fishes");

		// A child node's position becomes its fish id, which the isFishUnlocked keys and
		// MenuCamera points also use.
		foreach (XmlNode child in dataNode.ChildNodes)
		{
			FishStat stat;
			stat = new FishStat();
			stat.cost = child.getIntAttribute("cost");
			stat.boost = child.getIntAttribute("boost");
			stat.score = child.getIntAttribute("score");
			stat.coin = child.getIntAttribute("coin");
			fishStats.Add(stat);
		}
	}
	
	void OnEnable()
	{
		instance = this;
		currentFish = PlayerPrefs.GetInt("currentFish", 0);
		MenuCamera.instance.UpdatePoint(currentFish);
		UpdateButtons();
	}
	
	void OnDisable()
	{
		// Closing the popups here lets UpdateButtons show every stat row on the next enable.
		for (int i = 0; i < Popups.Count; ++ i)
		{
			Popups[i].SetActive(false);
		}
	}
	
	public void UpdateButtons()
	{
		StatLabels[0].text = "+" + fishStats[currentFish].score;
		StatLabels[1].text = "+" + fishStats[currentFish].coin + "%";
		StatLabels[2].text = "+" + fishStats[currentFish].boost + "s";

		// A stat row shows only when its value is positive and its popup is closed; Pop1 to Pop3
		// hide the row while their popup is open.
		StatLabels[0].transform.parent.gameObject.SetActive(fishStats[currentFish].score > 0 && !Popups[0].activeSelf);
		StatLabels[1].transform.parent.gameObject.SetActive(fishStats[currentFish].coin > 0 && !Popups[1].activeSelf);
		StatLabels[2].transform.parent.gameObject.SetActive(fishStats[currentFish].boost > 0 && !Popups[2].activeSelf);
		
		requiredCoins = fishStats[currentFish].cost;
		reqCoinsLabel.text = requiredCoins.ToString();
		
		bool unlocked = PlayerPrefs.GetInt("isFishUnlocked" + currentFish, 0) == 1;

		SelectButton.SetActive(unlocked);
		
		ReqPanel.SetActive(!unlocked);
		// The buy button needs a locked fish and enough coins; the gray button shows for any
		// locked fish.
		BuyButton.SetActive(!unlocked && !(PlayerPrefs.GetInt("coinsTotal", 500) < requiredCoins));
		BuyButtonGray.SetActive(!unlocked);
		
		// BuyNowButton is hidden on every redraw.
		BuyNowButton.SetActive(false);
	}
	
	private void Pop1()
	{
		Popups[0].SetActive(true);
		StatLabels[0].transform.parent.gameObject.SetActive(false);
	}
	private void Pop2()
	{
		Popups[1].SetActive(true);
		StatLabels[1].transform.parent.gameObject.SetActive(false);
	}
	private void Pop3()
	{
		Popups[2].SetActive(true);
		StatLabels[2].transform.parent.gameObject.SetActive(false);
	}
	
	private void Buy()
	{
		// Achievement 2 is checked on every purchase, before the coins are taken.
		AchievementsManager.instance.check(2);
		int tmp = PlayerPrefs.GetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("coinsTotal", tmp - fishStats[currentFish].cost);
		PlayerPrefs.SetInt("isFishUnlocked" + currentFish, 1);
		
		bool allFishUnlocked = true;
		// The loop stops at the first locked fish; only when every fish in fishStats is unlocked
		// does achievement 9 get checked.
		for (int i = 0; i < fishStats.Count; ++ i)
		{
			if (PlayerPrefs.GetInt("isFishUnlocked" + i, 0) == 0)
			{
				allFishUnlocked = false;
				break;
			}
		}
		if (allFishUnlocked)
		{
			AchievementsManager.instance.check(9);
		}
		
		UpdateButtons();
	}
	
	private void Select()
	{
		MenuCamera.instance.UpdateSelection(currentFish);
		
		// The camera selection changes either way, but only an unlocked fish is saved as
		// currentFish.
		if (PlayerPrefs.GetInt("isFishUnlocked" + currentFish, 0) == 1)
		{
			PlayerPrefs.SetInt("currentFish", currentFish);
		}
		
		SendMessageUpwards("Back");
	}
	
	private void NextFish()
	{
		// Wraps to the first fish: with 5 fish, id 4 goes to 0.
		currentFish = (currentFish + 1) % fishStats.Count;
		MenuCamera.instance.UpdatePoint(currentFish);
		UpdateButtons();
	}

}
