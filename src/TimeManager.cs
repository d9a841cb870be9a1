using UnityEngine;

public class TimeManager : MonoBehaviour
{
	public static TimeManager instance = null;

	private float timeScale = 1.0f;
	private float speed = 1.0f;

	void Awake ()
	{
		instance = this;
	}

	void Update ()
	{
		// This moves timeScale toward the target by at most speed per real second, so it also
		// moves from timeScale 0.
		Time.timeScale = Mathf.MoveTowards(Time.timeScale, timeScale,speed * Time.unscaledDeltaTime);
	}


	public void SetTarget(float timeScale, float speed)
	{

		 this.timeScale = timeScale;
		 this.speed = speed;
    }

	public void SetTimeScale(float timeScale)
	{
		this.timeScale = timeScale;        
		// Applies at once, with no easing.
		Time.timeScale = timeScale;   
	}
}
