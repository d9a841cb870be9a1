/*
 * Advances the attached particle system by real elapsed time each frame, so it keeps animating
 * when timeScale is 0 or slowed.
 */
using UnityEngine;

public class ParticleIgnoreTimescale : MonoBehaviour
{
    ParticleSystem particle;
    double lastTime;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        float time = (Time.realtimeSinceStartup - (float)lastTime);
        if (!particle.isStopped)
        {
            // Simulates children too and continues from the current state instead of restarting.
            particle.Simulate(time, true, false);
        }

        lastTime = Time.realtimeSinceStartup;
    }
}
