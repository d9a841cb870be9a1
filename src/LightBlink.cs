using UnityEngine;

public class LightBlink : MonoBehaviour {

    public float rate;
    public float offset;

    float intensity;
    float timer;

    Light lightComponent;

	// Use this for initialization
	void Start () {

        timer = offset;

        lightComponent = GetComponent<Light>();
        intensity = lightComponent.intensity;
    }
	
	// Update is called once per frame
	void Update () {

        timer += rate * Time.deltaTime;

        lightComponent.intensity = Mathf.Cos(timer * Mathf.PI) * intensity;
	}
}
