/*
 * Shop screen for three boosts. It reads how many of each the player owns from PlayerPrefs, shows
 * a flat cost, a count out of 50 and a translated name, and lets the player buy one more. OnEnable
 * fades the panel in and calls RefreshInfo. Each Buy method writes the new coin total and boost
 * count to PlayerPrefs, then calls RefreshInfo to redraw from the saved values.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boosts : MonoBehaviour
{
	public List<UILabel> nameLabels;
	public List<UILabel> costLabels;
	
	public List<GameObject> buyButtons;
	public List<GameObject> maxSprites;
	
	public List<UILabel> amountLabels;
	
	private UIPanel mainPanel;
	private UIDraggablePanel dragPanel;
	/// <summary>
	/// Slots 0 to 2 hold the saved counts for keys power1Amount to power3Amount.
	/// </summary>
	private int[] levels = new int[3];
	private int cost = 200;

	void Awake()
	{
		mainPanel = GetComponentInChildren<UIPanel>();
		dragPanel = GetComponentInChildren<UIDraggablePanel>();
	}

	void OnEnable ()
	{
		mainPanel.alpha = 0f;
		dragPanel.currentMomentum = -Vector3.up;
		mainPanel.Refresh();
		RefreshInfo();
	}

	void RefreshInfo()
	{
		levels[0] = PlayerPrefs.GetInt("power1Amount", 0);
		levels[1] = PlayerPrefs.GetInt("power2Amount", 0);
		levels[2] = PlayerPrefs.GetInt("power3Amount", 0);

		for (int i = 0; i <= 2; i++)
		{
			costLabels[i].text = cost.ToString();
			
			// A buy button shows only when the coins cover the cost and the count is under the cap
			// of 50; a missing coin key counts as 500.
			buyButtons[i].SetActive(PlayerPrefs.GetInt("coinsTotal", 500) >= cost && levels[i] < 50);
			costLabels[i].gameObject.SetActive(levels[i] < 50);
			// At exactly 50 the max sprite takes the place of the cost label.
			maxSprites[i].SetActive(levels[i] == 50);
			
			amountLabels[i].text = levels[i] + " / 50";
			nameLabels[i].text = LanguagePack.GetTranslatedString("TID_BOOST_NAME_" + i);
		}
	}
	
	void Update ()
	{
		// Scaled deltaTime is used here, so this fade only moves while the time scale is above
		// zero.
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * Time.deltaTime);
	}
	
	private void Upgrades()
	{
		SendMessageUpwards("SwapActive", 9);
	}
	
	private void Bank()
	{
		SendMessageUpwards("SwapActive", 4);
	}
	
	private void Buy1()
	{
		// The Buy methods do not check coins or the cap themselves; they rely on RefreshInfo
		// hiding the button. Example: 500 coins and count 0 become 300 coins and count 1.
		int tmp = PlayerPrefs.GetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("coinsTotal", tmp - cost);
		
		PlayerPrefs.SetInt("power1Amount", levels[0] + 1);
		RefreshInfo();
	}
	private void Buy2()
	{
		int tmp = PlayerPrefs.GetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("coinsTotal", tmp - cost);
		
		PlayerPrefs.SetInt("power2Amount", levels[1] + 1);
		RefreshInfo();
	}
	private void Buy3()
	{
		int tmp = PlayerPrefs.GetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("coinsTotal", tmp - cost);
		
		PlayerPrefs.SetInt("power3Amount", levels[2] + 1);
		RefreshInfo();
	}
}
