/*
 * Fades a logo in and out over duration seconds, then activates nextPanel and hides itself. Awake
 * first sets quality and time scale, and halves textures below 640 pixels of screen height or
 * quarters them below 330.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
	public UISprite logoSprite;
	public GameObject nextPanel;
	private float timer;
	public float duration = 4.0f;
	
	// Use this for initialization
	void Awake () {
        QualitySettings.SetQualityLevel(2);
        Time.timeScale=1.0f;
        Screen.sleepTimeout=SleepTimeout.NeverSleep;
        if(Screen.height<640){
            QualitySettings.masterTextureLimit=1;
        }
        if(Screen.height<330) {
            QualitySettings.masterTextureLimit=2;
        }

	
	}

    // Use this for initialization
    void Start () {
		logoSprite.alpha=0;
	}
	
	// Update is called once per frame
	void Update () {
		if(timer<1.2f){
			// With duration 4, alpha climbs from 0 at 0.2 s to 1 at 1.2 s, stays at 1, then falls
			// back to 0 by 3.8 s.
			logoSprite.alpha=timer-0.2f;
		}else if(timer>duration-1.2f){
			logoSprite.alpha=duration-timer-0.2f;
		}else{
			logoSprite.alpha=1;
		}
		timer+=Time.deltaTime;
		if(timer>duration){
			NGUITools.SetActive(nextPanel,true);
			NGUITools.SetActive(gameObject,false);
		}
	}
}
