/*
 * Offers a revive after death, paid from stored revives, with a six-second countdown that runs on
 * real time because the time scale is set to 0. When the countdown ends, Skip ends the run and
 * opens NextWindow; Revive pays the cost and DoRevive resets the game systems and restores time.
 * The doRevive flag, set from outside, returns the popup to its revive state and halts the
 * countdown.
 */
using UnityEngine;

public class RevivePopup : MonoBehaviour
{
    public static RevivePopup instance;

    public GameObject ReviveButton;
    public GameObject BuyButton;
    public GameObject SkipButton;
    public UILabel revivesText;
    public GameObject NextWindow;
    public GameObject LoadingPanel;
    public UILabel costText;
    public UILabel costText2;
    public UISprite timerSprite;
    public Transform waitSprite;
    UIPanel mainPanel;
    private float deltaTime;
    public float timer;
    public bool doRevive;
    public bool pause;
    int deathCounter;
    int cost;
    void OnEnable()
    {
        // deathCounter is not reset when the popup is disabled, so the cost doubles with each
        // death: 1, 2, 4, 8.
        deathCounter++;
        pause = false;
        doRevive = false;
        timer = 6f;
        mainPanel = GetComponent<UIPanel>();
        mainPanel.alpha = 0;
        TimeManager.instance.SetTimeScale(0);
        deltaTime = Time.realtimeSinceStartup;
        revivesText.text = PlayerPrefs.GetInt("revivesTotal", 3).ToString();
        cost = (int)Mathf.Pow(2, deathCounter  - 1);
        costText.text = costText2.text = cost.ToString();
        SkipButton.SetActive(false);
        timerSprite.gameObject.SetActive(true);
        if(PlayerPrefs.GetInt("revivesTotal", 3) >= cost)
        {
            ReviveButton.SetActive(true);
            BuyButton.SetActive(false);
        }
        else
        {
            ReviveButton.SetActive(false);
            BuyButton.SetActive(false);
            // With too few revives, the 0.1 s timer is already under 0.5, so the panel fades out
            // and Skip runs almost at once.
            timer = 0.1f;
        }
        GameEvents.OnPause();
        instance = this;
    }

    void OnApplicationPause(bool paused)
    {
        pause = paused;
    }
    void OnApplicationFocus(bool hasFocus)
    {
        pause = !hasFocus;
    }

    void Update()
    {
        // Everything is frozen while the app is paused or unfocused.
        if (pause)
            return;
        if (doRevive)
        {
            doRevive = false;
            BuyButton.SetActive(false);
            ReviveButton.SetActive(true);
            revivesText.text = PlayerPrefs.GetInt("revivesTotal", 3).ToString();
            timer = 6f;
            timerSprite.gameObject.SetActive(false);
            return;
        }
        // (int)(2 * t) steps every half second, turning the wait sprite 45 degrees per step.
        waitSprite.localEulerAngles = Vector3.forward * 45f * (int)(2f * Time.realtimeSinceStartup);
        deltaTime = Time.realtimeSinceStartup - deltaTime;
        if (timer <= 0.5f)
        {
            mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 0, 3 * deltaTime);
        }
        else
            mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * deltaTime);
        // Frames with a real gap of 0.5 s or more, such as after resuming, are not counted; hiding
        // timerSprite also stops the countdown.
        if(deltaTime < 0.5f && deltaTime > 0 && timerSprite.gameObject.activeInHierarchy)
            timer -= deltaTime;
        if (timer < 0)
        {
            Skip();
        }
        // The sprite name is the number of whole 1.5 s steps left, e.g. timer 6 gives "4" and 2.9
        // gives "1".
        timerSprite.spriteName = ((int)(timer / 1.5f)).ToString();
        deltaTime = Time.realtimeSinceStartup;
    }
    private void Skip()
    {
        NextWindow.SetActive(true);
        NGUITools.SetActive(HUDButtons.instance.gameObject, false);
        NGUITools.SetActive(gameObject, false);
        // Coins and high score are banked here, and isNewHighScore lets Popups show the new high
        // score later.
        int coins = PlayerPrefs.GetInt("coinsTotal", 500);
        PlayerPrefs.SetInt("coinsTotal", coins + Stats.instance.FinalCoins);
        if (Stats.instance.FinalScore > PlayerPrefs.GetInt("highScore", 0))
        {
            PlayerPrefs.SetInt("highScore", Stats.instance.FinalScore);
            Stats.instance.isNewHighScore = true;
        }
    }
    private void Revive()
    {
        int revivesNum = PlayerPrefs.GetInt("revivesTotal", 3);
        PlayerPrefs.SetInt("revivesTotal", revivesNum - cost);
        DoRevive();
    }
    private void Buy()
    {
        timer = 6f;
        timerSprite.gameObject.SetActive(false);
        BuyButton.SetActive(false);
        SkipButton.SetActive(true);
    }
    private void DoRevive()
    {
        if (MissionManager.instance != null)
            MissionManager.instance.UpdateProgress();
        GameEvents.OnRevive();
        GameEvents.OnResume();
        Stats.instance.Revive();
        Enemies.instance.Revive();
        PlayerInit.instance.Revive();
        CameraFollow.instance.Reset();
        TimeManager.instance.SetTimeScale(1f);
        NGUITools.SetActive(gameObject, false);
        // Players with swipe disabled get their on-screen control buttons back.
        if (PlayerPrefs.GetInt("isSwipeDisabled", 0) == 1)
            HUDControls.instance.ShowControls(true);
    }
    private void Faster()
    {
        // Skips one 1.5 s sprite step, only while the countdown runs.
        if (timerSprite.gameObject.activeInHierarchy)
            timer -= 1.5f;
    }
}
