using UnityEngine;

public class PowerSelectInGame : MonoBehaviour
{

    public static PowerSelectInGame instance;
    public GameObject HUDPanel;
    public GameObject HeadstartObj;
    public ParticleSystem HeadstartTapParticle;
    public GameObject SuperHeadstartObj;
    public ParticleSystem SuperHeadstartTapParticle;
    public GameObject ScoreMultiObj;
    public ParticleSystem ScoreMultiTapParticle;
    private float timer;
    private bool isHeadstart;
    private bool isSuperHeadstart;
    private bool isScore5;

    void Awake()
    {
        instance = this;
    }

    //When start the powerselect, if is the firsttime (no tutorial), NOT show up and activate the game
    //Set to 3 the timer (3s to show this window)
    //Set bools to false - The booleans will change when the user press the respective power in USE* methods below
    //Show the items don´t reach 0.Set timescale to 1
    void Start()
    {
        if (PlayerPrefs.GetInt("tutorial", 0) == 0)
        {
            NGUITools.SetActive(HUDPanel, true);
            NGUITools.SetActive(gameObject, false);
            return;
        }
        timer = 3;
        isHeadstart = false;
        isSuperHeadstart = false;
        HeadstartObj.SetActive(PlayerPrefs.GetInt("headstarts", 1) > 0);           
        SuperHeadstartObj.SetActive(PlayerPrefs.GetInt("megaHeadstarts", 1) > 0);
        ScoreMultiObj.SetActive(PlayerPrefs.GetInt("score5", 1) > 0);      
        TimeManager.instance.SetTimeScale(1);
    }

    //Count down the timer (3 s), if it finishes, call the Play() method
    void Update()
    {
        if (timer > 0)
            timer -= Time.deltaTime;
        else
            Play();     //If we didnt interact with the panel, we doesn not apply/use any power.
    }
    //Show the HUD panel instead of this window, execute the booleans results )-> if the player used a power before the 3s, to do things
    private void Play() 
    {
        if (isHeadstart)
        {
            Movement.instance.Headstart();
            Stats.instance.counters[Stats.CounterType.Headstart]++;
        }
        if (isSuperHeadstart)
        {
            Movement.instance.SuperHeadstart();
            Stats.instance.counters[Stats.CounterType.SuperHeadstart]++;
        }
        if(isScore5)
        {
            Stats.instance.counters[Stats.CounterType.Score5]++;
        }
        NGUITools.SetActive(HUDPanel, true);
        NGUITools.SetActive(gameObject, false);

    }

    // Use a variable as a "script:use power = true" and the gameobject is disconect from the interface to avoid pressing twice the power. Particle -> ScoreMultiTapParticle 
    // increases the ScoreFactor by 5 (+5), reduce the score multipliers of the user in the use he had (-1)
    public void UseScoreMulti()
    {
        timer = 0;
        ScoreMultiObj.SetActive(false);
        ScoreMultiTapParticle.Play();
        Stats.instance.ScoreFactor += 5;
        isScore5 = true;
        int headstarts = PlayerPrefs.GetInt("score5", 1);
        PlayerPrefs.SetInt("score5", headstarts - 1);
    }

    // Use a variable as a "script:use power = true" and the gameobject is disconect from the interface to avoid pressing twice the power. Particle -> HeadstartTapParticle 
    // Use the headstart, and disable the / use on another window of the the powerselection window power;In numbers, reduce the headstarts of the user in the use he had (-1)
    public void UseHeadstart()
    {
        timer = 0;
        HeadstartObj.SetActive(false);
        SuperHeadstartObj.SetActive(false);
        HeadstartTapParticle.Play();
        isHeadstart = true;
        int headstarts = PlayerPrefs.GetInt("headstarts", 1);
        PlayerPrefs.SetInt("headstarts", headstarts - 1);
    }

    // Use a variable as a "script:use power = true" and the gameobject is disconect from the interface to avoid pressing twice the power. Particle -> SuperHeadstartTapParticle 
    // Use the super headstart, and disable the / use on another window of the the powerselection window power;In numbers, reduce the superheadstarts of the user in the use he had (-1)
    public void UseSuperHeadstart()
    {
        timer = 0;
        SuperHeadstartObj.SetActive(false);
        HeadstartObj.SetActive(false);
        SuperHeadstartTapParticle.Play();
        isSuperHeadstart = true;
        int headstarts = PlayerPrefs.GetInt("megaHeadstarts", 1);
        PlayerPrefs.SetInt("megaHeadstarts", headstarts - 1);
    }
}
