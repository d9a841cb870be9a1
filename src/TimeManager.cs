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
		// This moves timeScale toward the target by at most speed per scaled second; at timeScale
		// 0 deltaTime is 0, so it cannot move.
		Time.timeScale = Mathf.MoveTowards(Time.timeScale, timeScale,speed * Time.deltaTime);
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
