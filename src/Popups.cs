/*
 * Steps through end-of-run popups one at a time: new high score, then one popup per pending rank
 * with its reward, then mystery boxes. Each frame CheckNextPopup fades in the current popup while
 * it is still active, and only after it is closed does it pick the next one, clearing the flag or
 * counter it shows so it is not shown twice. When nothing remains, Update either opens NextWindow
 * while the game is still active or restores time scale and loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Popups : MonoBehaviour {

    public GameObject NextWindow;
    public GameObject NewHighScorePopup;
    public UILabel NewHighScoreLabel;
    public GameObject NewRankPopup;
    public UILabel NewRankLabel;
    public UILabel NewRewardLabel;
    public UILabel NewRewardDescription;
    public UISprite NewRewardSprite;
    public GameObject NewMysteryBoxPopup;
    public UILabel NewMysteryBoxLabel;
    public GameObject LoadingPanel;
    private UIPanel activePopup;

    private void Update()
    {
        // True only once no popup is visible and no high score, rank or mystery box is left to
        // show.
        if(CheckNextPopup())
        {
            if(PlayerInit.instance.IsGameActive)     //If we are in game, go to NextWindow (the exit, all ok)
            {
                NGUITools.SetActive(NextWindow, true);
                NGUITools.SetActive(gameObject, false);
            }
            else
            {
                TimeManager.instance.SetTimeScale(1);      //Else, set timescale to 1, show loading and load the menu scene
                NGUITools.SetActive(LoadingPanel, true);
                SceneManager.LoadScene("Menu");
            }
        }
    }

    private bool CheckNextPopup()
    {
        // Unscaled delta is used because time scale may still be 0 here; returning false keeps the
        // queue waiting until the player closes this popup.
        if (activePopup != null && activePopup.gameObject.activeSelf)       //If a popup is still shown, fade it in (alpha->1)
        {
            activePopup.alpha = Mathf.MoveTowards(activePopup.alpha, 1, 3 * Time.unscaledDeltaTime);
            return false;
        }
        if (Stats.instance.isNewHighScore)                      //If the final score is a new high score, show it and set to false so it doesnt appear again
        {
            Stats.instance.newHighScoreSound.Play();
            NewHighScoreLabel.text = Stats.instance.FinalScore.ToString();
            NGUITools.SetActive(NewHighScorePopup, true);
            activePopup = NewHighScorePopup.GetComponent<UIPanel>();
            activePopup.alpha = 0;
            // Cleared so that once this popup closes, the next check moves on to ranks.
            Stats.instance.isNewHighScore = false;
            return false;
        }
        if (Stats.instance.RanksUp > 0)                   //If the rank up > 0, show the reward (get reward for the rank)
        {
            // The reward lookup uses the rank before the pending rises, e.g. rankTotal 5 with
            // RanksUp 2 asks NextReward for rank 3.
            int ranks = PlayerPrefs.GetInt("rankTotal", 1) - Stats.instance.RanksUp;
            MissionManager.Reward reward = MissionManager.instance.NextReward(ranks);
            // Each known reward type writes the same "x" plus value label with its own sprite and
            // translated description; the default case leaves the labels from any earlier reward.
            switch (reward.type)
            {
                case MissionManager.RewardType.Coins:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_coins";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_COINS");
                    break;
                case MissionManager.RewardType.Headstart:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_headstart";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_HEADSTART");
                    break;
                case MissionManager.RewardType.MegaHeadstart:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_megaheadstart";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_MEGAHEADSTART");
                    break;
                case MissionManager.RewardType.ScoreMulti:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_score5";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_5SCORE");
                    break;
                case MissionManager.RewardType.Shield:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_shield";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_SHIELD");
                    break;
                case MissionManager.RewardType.IncreaseMulti:
                    NewRewardLabel.text = "x" + reward.value;
                    NewRewardSprite.spriteName = "reward_scoremulti";
                    NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_INCREASEMULTI");
                    break;
                default:
                    break;
            }
            // The label shows rankTotal plus the ranks still pending, read before NextRank and the
            // decrement below.
            NewRankLabel.text = (PlayerPrefs.GetInt("rankTotal", 1)+Stats.instance.RanksUp).ToString();
            NGUITools.SetActive(NewRankPopup, true);
            activePopup = NewRankPopup.GetComponent<UIPanel>();
            activePopup.alpha = 0;
            MissionManager.instance.NextRank();
            // One rank is consumed per popup, so several rank-ups show as several popups in turn.
            Stats.instance.RanksUp--;
            return false;
        }
        if (Stats.instance.MysteryBoxes > 0)            //If can get a Mystery Box, show it
        {
            Stats.instance.newMysteryBoxSound.Play();
            NewMysteryBoxLabel.text = "x" + Stats.instance.MysteryBoxes;
            // All boxes are shown in one popup with their count, then the counter is reset.
            Stats.instance.MysteryBoxes = 0;
            NGUITools.SetActive(NewMysteryBoxPopup, true);
            activePopup = NewMysteryBoxPopup.GetComponent<UIPanel>();
            activePopup.alpha = 0;
            return false;
        }
        return true;        //No more popups to show
    }
}
