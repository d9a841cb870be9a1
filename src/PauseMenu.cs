/*
 * Shows the pause screen with the three mission boxes and freezes time when enabled, then either
 * resumes play or ends the run. Resume restores time scale, music and the HUD panel. Exit banks
 * coins and high score, then opens the rank-up popups window or loads the Menu scene directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{

    public GameObject HUDPanel;
    public GameObject LoadingPanel;
    public UILabel rankLabel;
    public List<UILabel> descLabels;
    public List<GameObject> completedButtons;
    public List<UILabel> progressLabels;
    public GameObject ExitButtonObj;
    public GameObject ResumeButtonObj;
    public List<UISlider> progressSliders;
    public GameObject PopupsWindow;   //Extra windows to show of popup (percentages, muliple popup..)
    UIPanel mainPanel;

    void OnEnable()
    {
        mainPanel = GetComponent<UIPanel>();
        // Starts transparent each time it opens, and Update fades it in.
        mainPanel.alpha = 0;
        MissionManager.instance.UpdateInfo();
        TimeManager.instance.SetTimeScale(0f);
        UpdateButtons();
    }

    //When escape, Resume. Check Alpha of panels.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ResumeButton();
        }
        // Unscaled delta is needed because time scale is 0 while paused; alpha goes from 0 to 1 in
        // about a third of a second.
        mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * Time.unscaledDeltaTime);
    }

    //Update de state of the boxes. If complete, set different background, text
    //Description depends on current rank
    private void UpdateButtons()
    {
        rankLabel.text = LanguagePack.GetTranslatedString("TID_RANK") + " " + PlayerPrefs.GetInt("rankTotal", 1);
        // Index i selects both the mission and the matching entry in each of the four UI lists, so
        // each list needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            if (MissionManager.instance.CheckCompleted(i))
            {
                progressLabels[i].text = LanguagePack.GetTranslatedString("TID_DONE");
                progressSliders[i].sliderValue = 1;
            }
            else
            {
                progressLabels[i].text = MissionManager.instance.CheckProgress(i) + "/" + MissionManager.instance.GetRequirement(i);
                // The cast to float keeps the fraction, e.g. progress 3 of requirement 10 gives
                // 0.3 instead of integer 0.
                progressSliders[i].sliderValue = (float)MissionManager.instance.CheckProgress(i) / MissionManager.instance.GetRequirement(i);
            }
            completedButtons[i].SetActive(MissionManager.instance.CheckCompleted(i));
            descLabels[i].text = MissionManager.instance.GetDescription(i);
            // Completed missions get a light blue description, others white.
            descLabels[i].color = MissionManager.instance.CheckCompleted(i) ? new Color(0.6f, 0.9f, 1f) : Color.white;
        }
    }

    //Resume the time scale 
    private void ResumeButton()
    {
        TimeManager.instance.SetTimeScale(1);
        Music.instance.Resume();
        GameEvents.OnResume();
        NGUITools.SetActive(HUDPanel, true);
        NGUITools.SetActive(gameObject, false);
    }

    //Save highscore if is >, Get COins to save new coins, Exit and set gameactive false
    //Show the loading scren and setting timescale
    private void ExitButton()
    {
        if (Stats.instance.FinalScore > PlayerPrefs.GetInt("highScore", 0))
            PlayerPrefs.SetInt("highScore", Stats.instance.FinalScore);
        // Coins default to 500 when no total is stored, and this run's coins are added to it.
        int coins = PlayerPrefs.GetInt("coinsTotal", 500);
        PlayerPrefs.SetInt("coinsTotal", coins + Stats.instance.FinalCoins);
        NGUITools.SetActive(gameObject, false);

        // With IsGameActive false, Popups loads the Menu scene after its last popup instead of
        // opening its next window.
        PlayerInit.instance.IsGameActive = false;
        if (Stats.instance.RanksUp > 0)
            PopupsWindow.SetActive(true);
        else
        {
            TimeManager.instance.SetTimeScale(1);
            NGUITools.SetActive(LoadingPanel, true);
            SceneManager.LoadScene("Menu");
        }
    }
}
