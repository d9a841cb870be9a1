/*
 * Runs the in-game HUD button panel: it fades the panel in, shows the pause button only while the
 * player is alive, and opens the pause panel on Escape, on the pause button, or when the app is
 * paused or loses focus. PauseButton hands control to PausePanel by deactivating this object, so
 * Update stops until something reactivates it.
 */
using UnityEngine;

public class HUDButtons : MonoBehaviour
{
    public static HUDButtons instance;
    public GameObject PausePanel;
    public GameObject pauseButton;
    UIPanel mainPanel;

    //Handle if it is being focused and paused, pause the button too
    void OnApplicationPause(bool paused)
    {
        if (paused)
            PauseButton();
    }
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
            PauseButton();
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        mainPanel = GetComponent<UIPanel>();
        mainPanel.alpha = 0;
    }

    void OnEnable()
    {
        if (TimeManager.instance != null)
            TimeManager.instance.SetTarget(1, 1);
    }

    void Update()
    {
        // Input is ignored while PlayerInit's Timer is below 3 and the tutorial pref is 1.
        if (PlayerInit.instance.Timer < 3 && PlayerPrefs.GetInt("tutorial", 0) == 1)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButton();
        }
        if (pauseButton.activeSelf != !Stats.instance.isDead)
            pauseButton.SetActive(!Stats.instance.isDead);

        mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * Time.deltaTime);
    }

    //Set the time scale to 0, show the PausePanel
    public void PauseButton()
    {
        if (Stats.instance.isDead)
            return;

        Music.instance.Pause();
        GameEvents.OnPause();
        NGUITools.SetActive(PausePanel, true);
        NGUITools.SetActive(gameObject, false);
    }
}
