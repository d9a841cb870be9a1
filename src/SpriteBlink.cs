using UnityEngine;

public class SpriteBlink : MonoBehaviour {

    public float rate;
    public float offset;
    float timer;
    UISprite sprite;

    // Use this for initialization
    void Start () {
        sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
        timer = rate * Time.realtimeSinceStartup + offset;
        sprite.alpha = 0.5f + Mathf.Cos(timer * Mathf.PI);
	}
}
