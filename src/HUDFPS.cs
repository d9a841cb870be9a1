/*
 * Measures frame rate once per second and keeps current, minimum, maximum and running-average
 * values. When a UILabel is attached, it shows them with graphics memory, system memory and
 * process memory.
 */
using UnityEngine;
using System.Diagnostics;
using System.Collections.Generic;

public class HUDFPS : MonoBehaviour {

    public static HUDFPS instance;

    float updateInterval = 1.0f;
    float minFPS = 1000f;

    float accum = 0;
    int frames = 0;
    float timeleft;
    float fps;
    string format;

    Process currentProcess;
    int memory;

    int sampleCount = 0;
    float sampleSum = 0;
    float avFPS;

    float maxFPS;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        timeleft = updateInterval;
        currentProcess = Process.GetCurrentProcess();
	}
	
	// Update is called once per frame
	void Update () {
        timeleft -= Time.deltaTime;
        // Summing timeScale/deltaTime gives the average of per-frame rates over the interval
        // rather than frame count per second.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            // An average of 300 or more is discarded and the previous fps kept, though it still
            // counts toward the average sample.
            if (accum / frames < 300)
            {
                fps = accum / frames;
            }
            sampleCount++;
            sampleSum += fps;
            avFPS = sampleSum / sampleCount;
            minFPS = Mathf.Min(minFPS, fps);
            maxFPS = Mathf.Max(maxFPS, fps);

            if (GetComponent<UILabel>())
            {
                // Working set in bytes times 1e-6 gives whole megabytes.
                memory = (int)(currentProcess.WorkingSet64 * 0.000001f);
                format = string.Format("FPS:  Curr {0:0.00}  Min {4:0.00}  Max {5:0.00}  Av {6:0.00} \n{1}MB {2}MB {3}MB ", fps, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize, memory, minFPS, maxFPS, avFPS);
                GetComponent<UILabel>().text = format;
            }

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
	}

    void OnDestroy()
    {
        Dictionary<string, string> hashMap = new Dictionary<string, string>();

        hashMap.Add("Max", maxFPS.ToString());
        hashMap.Add("Min", minFPS.ToString());
        hashMap.Add("Av", avFPS.ToString());
        hashMap.Add("Video Memory", SystemInfo.graphicsMemorySize.ToString());
        hashMap.Add("System Memory", SystemInfo.systemMemorySize.ToString());
    }

    public float GetFPS()
    {
        return fps;
    }
}
