/*
 * After MoveFish is called, moves the selected fish along a cubic Bézier curve from its start
 * position through p1, p2 and p3, turning it to face its direction of travel.
 */
using UnityEngine;

public class Path : MonoBehaviour
{
	public static Path instance;

	public Transform p1;
	public Transform p2;
	public Transform p3;
	public Transform fishes;

	private float t;
	private Vector3 p0;
	private Transform fish;
	private bool isMove;

	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{
		t = 0;
		isMove = false;
	}

	private void Update ()
	{
		if (isMove && t < 1)
		{
			// The cubic Bézier is in Bernstein form. Since t grows by 0.5 per second, the trip
			// lasts about 2 seconds.
			Vector3 next = ((1-t) * (1-t) * ((1-t) * p0 + 3 * t * p1.position) + t * t * (3 * (1-t) * p2.position + t * p3.position));
			Vector3 dir = next - fish.position;
			fish.position = next;
			fish.rotation = Quaternion.LookRotation (dir);
			t += 0.5f * Time.deltaTime;
		}
	}

	public void MoveFish ()
	{
		int i = PlayerPrefs.GetInt ("currentFish", 0);
		// The "currentFish" preference picks the child. Its current position becomes the curve's
		// start point.
		fish = fishes.transform.GetChild (i);
		p0 = fish.position;
		fish.GetComponentInChildren<Animator> ().SetTrigger ("run");
		isMove = true;
	}
}
