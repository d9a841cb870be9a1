/*
 * Lets the player open stored mystery boxes one tap at a time and grants a random item amount for
 * each. Tap steps between the box view and the reward view. Opening calls GetReward, which takes
 * one box from the PlayerPrefs count and adds the prize to another stored total. A tap on the
 * reward shows the next box while any remain, and otherwise sends Back up to the menu. OnDisable
 * hides the reward view and clears particles, so each enable starts on the box.
 */
using UnityEngine;

public class OpenMysteryBox : MonoBehaviour 
{
    public GameObject RewardPanel;
    public GameObject BoxPanel;
    public ParticleSystem particle;
    public UILabel BoxesCountLabel;

	public UILabel NewRewardLabel;
    public UILabel NewRewardDescription;
    public UISprite NewRewardSprite;

	private void OnEnable()
	{
        BoxPanel.SetActive(true);
		BoxesCountLabel.text = string.Format(LanguagePack.GetTranslatedString("TID_YOUHAVE"), PlayerPrefs.GetInt("mysteryBoxes", 0));
	}

	private void OnDisable()
	{
		RewardPanel.SetActive(false);
        particle.Clear();
	}

    public void Tap()
    {
		if (BoxPanel.activeInHierarchy)
		{
			GetReward();
            particle.Clear();
            particle.Play();
            RewardPanel.SetActive(true);
			BoxPanel.SetActive(false);
		}
		else if (RewardPanel.activeInHierarchy && PlayerPrefs.GetInt("mysteryBoxes", 0) > 0)
		{
            particle.Clear();
            particle.Play();
			BoxPanel.SetActive(true);
            BoxesCountLabel.text = string.Format(LanguagePack.GetTranslatedString("TID_YOUHAVE"), PlayerPrefs.GetInt("mysteryBoxes", 0));
			RewardPanel.SetActive(false);
		}
		else
		{
			// Reached from the reward view when no boxes are left, and from any state where
			// neither panel is active.
			SendMessageUpwards("Back");
		}
    }

    private void GetReward()
    {
        GetComponent<AudioSource>().Play();

		int count = PlayerPrefs.GetInt("mysteryBoxes", 0);
        PlayerPrefs.SetInt("mysteryBoxes", count - 1);
        int multi;

        // Range over ints excludes 100, so the values 0 to 99 give these multiplier odds: 2 at
        // 30%, 3 at 25%, 4 at 20%, 5 at 15%, and 10 and 15 at 5% each.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < 30)
            multi = 2;
        else if (random < 55)
            multi = 3;
        else if (random < 75)
            multi = 4;
        else if (random < 90)
            multi = 5;
        else if (random < 95)
            multi = 10;
        else
            multi = 15;
        
        // A second, independent roll picks the item: revive, shield, headstart, mega headstart and
        // score item at 15% each, and coins for the remaining 25%.
        random = UnityEngine.Random.Range(0, 100);
        if (random < 15)
        {
            NewRewardLabel.text = "x" + multi;
            NewRewardSprite.spriteName = "reward_revive";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_REVIVE");
            count = PlayerPrefs.GetInt("revivesTotal", 3);
            PlayerPrefs.SetInt("revivesTotal", count + multi);
        }
        else if (random < 30)
        {
			NewRewardLabel.text = "x" + multi;
            NewRewardSprite.spriteName = "reward_shield";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_SHIELD");
            count = PlayerPrefs.GetInt("shields", 1);
            PlayerPrefs.SetInt("shields", count + multi);
        }
        else if (random < 45)
        {
			NewRewardLabel.text = "x" + multi;
            NewRewardSprite.spriteName = "reward_headstart";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_HEADSTART");
            count = PlayerPrefs.GetInt("headstarts", 1);
            PlayerPrefs.SetInt("headstarts", count + multi);
        }
        else if (random < 60)
        {
			NewRewardLabel.text = "x" + multi;
            NewRewardSprite.spriteName = "reward_megaheadstart";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_MEGAHEADSTART");
            count = PlayerPrefs.GetInt("megaHeadstarts", 1);
            PlayerPrefs.SetInt("megaHeadstarts", count + multi);
        }
        else if (random < 75)
        {
			NewRewardLabel.text = "x" + multi;
            NewRewardSprite.spriteName = "reward_score5";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_5SCORE");
            count = PlayerPrefs.GetInt("score5", 1);
            PlayerPrefs.SetInt("score5", count + multi);
        }
        else
        {
            // Coins scale the multiplier by 100, so a multiplier of 15 grants 1500 coins, and the
            // label drops the x prefix.
            multi *= 100;
			NewRewardLabel.text = multi.ToString();
            NewRewardSprite.spriteName = "reward_coins";
            NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_COINS");
            count = PlayerPrefs.GetInt("coinsTotal", 500);
            PlayerPrefs.SetInt("coinsTotal", count + multi);
        }
    }
}
