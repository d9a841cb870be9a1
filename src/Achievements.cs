/*
 * Shows a scrollable achievements panel that fades in each time it is enabled, and passes reward
 * claims from fixed UI slots to the matching Achievement entries. Back hides this panel and shows
 * the screen held in back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
	public List<Achievement> achievements;
		
	public GameObject back;
	public UIPanel mainPanel;

	void OnEnable()
	{
		UIDraggablePanel draggablePanel = mainPanel.GetComponent<UIDraggablePanel>();
		draggablePanel.currentMomentum = -Vector3.up;
		// Alpha starts at zero on every enable so LateUpdate can fade the panel in again.
		mainPanel.alpha = 0f;
		mainPanel.Refresh();
	}
	
	void Start ()
	{
	}
	
	void LateUpdate ()
	{
		if (mainPanel!= null)
			mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * Time.unscaledDeltaTime);
	}
	
	/// <summary>
	/// Each ClaimRewardN uses a fixed index, so the list needs at least ten entries for all of them
	/// to work.
	/// </summary>
	public void ClaimReward0()
	{
		achievements[0].ClaimReward();
	}
	public void ClaimReward1()
	{
		achievements[1].ClaimReward();
	}
	public void ClaimReward2()
	{
		achievements[2].ClaimReward();
	}
	public void ClaimReward3()
	{
		achievements[3].ClaimReward();
	}
	public void ClaimReward4()
	{
		achievements[4].ClaimReward();
	}
	public void ClaimReward5()
	{
		achievements[5].ClaimReward();
	}
	public void ClaimReward6()
	{
		achievements[6].ClaimReward();
	}
	public void ClaimReward7()
	{
		achievements[7].ClaimReward();
	}
	public void ClaimReward8()
	{
		achievements[8].ClaimReward();
	}
	public void ClaimReward9()
	{
		achievements[9].ClaimReward();
	}

	public void Back()
	{
		// Without a back target this does nothing and the panel stays open.
		if (back != null)
		{
			this.gameObject.SetActive (false);
			back.SetActive(true);
		}
	}
}
