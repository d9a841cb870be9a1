/*
 * Randomly changes the global Curved World X and Y bend sizes over time. Each change picks new
 * target values from the inspector arrays and sets per-axis rates so both axes arrive together.
 * Update eases the controller values toward the targets and only runs the interval countdown once
 * both have arrived.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class CurvedWorldRandomizer : MonoBehaviour {

    public static CurvedWorldRandomizer instance;

    CurvedWorld_GlobalController controller;

    float timer;

    float Xaxis;
    float Yaxis;

    public float[] Xvalues;
    public float[] Yvalues;

    public float minIntervalTime;
    public float maxIntervalTime;

    public float timeRatio;
    float XTimeRatio = 1f;
    float YTimeRatio = 1f;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        controller = CurvedWorld_GlobalController.get;

        // Sets the controller and the target to the same random value, so the first eased
        // transition starts from there.
        if (Xvalues.Length > 0)
            controller._V_CW_X_Bend_Size_GLOBAL = Xaxis = Xvalues[UnityEngine.Random.Range(0, Xvalues.Length)];

        if (Yvalues.Length > 0)
            controller._V_CW_Y_Bend_Size_GLOBAL = Yaxis = Yvalues[UnityEngine.Random.Range(0, Yvalues.Length)];

        // A ratio of zero or below would never move the bend, so it falls back to 1.
        if (timeRatio <= 0)
            timeRatio = 1;

        RandomChange();

        timer = UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);
	}
	
	// Update is called once per frame
	void Update () {

        // reduce timer

        if (controller._V_CW_X_Bend_Size_GLOBAL == Xaxis && controller._V_CW_Y_Bend_Size_GLOBAL == Yaxis)
        {
            timer -= Time.deltaTime;

            if (timer < 0)
            {
                RandomChange();
                timer = 0;
                // The next wait is random between minIntervalTime and maxIntervalTime.
                timer += UnityEngine.Random.Range(minIntervalTime, maxIntervalTime);
            }
        }

        controller._V_CW_X_Bend_Size_GLOBAL = Mathf.MoveTowards(controller._V_CW_X_Bend_Size_GLOBAL, Xaxis, XTimeRatio * Time.deltaTime);
        controller._V_CW_Y_Bend_Size_GLOBAL = Mathf.MoveTowards(controller._V_CW_Y_Bend_Size_GLOBAL, Yaxis, YTimeRatio * Time.deltaTime);

    }

    void RandomChange()
    {
        float PreviousXaxis = Xaxis;
        float PreviousYaxis = Yaxis;

        if (Xvalues.Length > 0)
            Xaxis = Xvalues[UnityEngine.Random.Range(0, Xvalues.Length)];

        if (Yvalues.Length > 0)
            Yaxis = Yvalues[UnityEngine.Random.Range(0, Yvalues.Length)];

        PreviousXaxis -= Xaxis;
        PreviousYaxis -= Yaxis;

        // The rate is proportional to the distance, so each axis needs 1/timeRatio seconds.
        // Example: a change from 2 to -1 with timeRatio 0.5 moves 1.5 units per second and takes 2
        // s. An unchanged axis gets rate 0.
        XTimeRatio = Mathf.Abs(PreviousXaxis) * timeRatio;
        YTimeRatio = Mathf.Abs(PreviousYaxis) * timeRatio;
    }

    /// <summary>
    /// The current eased Y bend, not the target.
    /// </summary>
    public float TurningValue
    {
        get
        {
            return controller._V_CW_Y_Bend_Size_GLOBAL;
        }
    }


}
