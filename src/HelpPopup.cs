/*
 * Blocks dismissal of a help popup for half a real-time second after it appears. A press then
 * hides it, and hiding turns on the next popup in a chain.
 */
using UnityEngine;

public class HelpPopup : MonoBehaviour {

    const float waitTime = 0.5f;

    public GameObject nextPopup;

    float timer;

	// Use this for initialization
	void Start () {
        timer = Time.realtimeSinceStartup;	
	}

    void OnEnable()
    {
        timer = Time.realtimeSinceStartup;
    }

    void OnDisable()
    {
        if (nextPopup != null)
        {
            nextPopup.SetActive(true);
        }
    }
	
	void OnPress(bool isDown) {
        // Real time is used, so the delay still works while the game is paused by timeScale.
        if (Time.realtimeSinceStartup - timer > waitTime)
        {
            gameObject.SetActive(false);
        }
	}
}
