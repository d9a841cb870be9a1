/*
 * Turns the object on at start with chance chanceToOn, and also requires more than 60 fps when an
 * FPS meter exists.
 */
using UnityEngine;

public class RandomOnOff : MonoBehaviour {

    public float chanceToOn;
    float FPSlimit = 60;

    void Start()
    {
        // An fps of 0 means no sample yet, which is allowed through.
        if (HUDFPS.instance != null)
            gameObject.SetActive(Random.Range(0f, 1f) <= chanceToOn && (HUDFPS.instance.GetFPS() > FPSlimit || HUDFPS.instance.GetFPS() == 0));
        else
            gameObject.SetActive(Random.Range(0f, 1f) <= chanceToOn);
    }
}
