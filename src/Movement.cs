/*
 * Moves this object forward every frame. The speed is a base speed that grows by acceleration once
 * the "tutorial" preference is 1, kept between minSpeed and maxSpeed, plus a temporary boost.
 * CoinRush, Headstart and SuperHeadstart set a headstart timer, shared with the PickUps magnet
 * timer, and the boost climbs toward 25 while more than 2 seconds of that timer remain. In
 * LateUpdate the boost also widens the main camera's field of view.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
	private const float defaultAcceleration = 0.1f;

	public static Movement instance;
	public float minSpeed;
	public float maxSpeed;

	public AudioSource swimSound;
	public AudioSource speedSound;
	public AudioSource headstartSound;
	public AudioSource megaHeadstartSound;
	public ParticleSystem headstartParticle;

	private float basicSpeed;
	private float additionalSpeed;
	private float defaultFov;

	private float currentSpeed;
	private float headstartTime;
	public float acceleration;

	private void Awake ()
	{
		instance = this;

		currentSpeed = basicSpeed = minSpeed;
		if (acceleration <= 0)
			acceleration = defaultAcceleration;
	}

	private void Start ()
	{
		defaultFov = Camera.main.fieldOfView;
	}

	private void OnEnable ()
	{		
		additionalSpeed = 0;
		swimSound.volume = 0;
		swimSound.Play();
	}

	private void OnDisable ()
	{
		swimSound.Stop();
	}

	private void Update ()
	{
		// The headstart timer counts down in real seconds and stops at zero.
		headstartTime = Mathf.MoveTowards (headstartTime, 0, Time.deltaTime);

		if (PlayerPrefs.GetInt ("tutorial", 0) == 1)
			basicSpeed += acceleration * Time.deltaTime;

		if (basicSpeed > maxSpeed)
			basicSpeed = maxSpeed;
		else if (basicSpeed < minSpeed)
			basicSpeed = minSpeed;

		// The boost changes by at most 40 per second. After a 10 second headstart it reaches 25 in
		// about 0.625 s and starts dropping once under 2 s remain.
		if (headstartTime < 2)
			additionalSpeed = Mathf.MoveTowards (additionalSpeed, 0, 40 * Time.deltaTime);
		else
			additionalSpeed = Mathf.MoveTowards (additionalSpeed, 25, 40 * Time.deltaTime);

		currentSpeed = basicSpeed + additionalSpeed;

		if (headstartParticle.isPlaying && headstartTime == 0)
			headstartParticle.Stop ();
		else if (headstartParticle.isStopped && headstartTime > 0)
			headstartParticle.Play ();

		float moveDistance = currentSpeed * Time.deltaTime;
		// While the base speed can still grow, this adds the half-acceleration-times-dt-squared
		// distance term.
		if (basicSpeed < maxSpeed)
			moveDistance += 0.5f * acceleration * Time.deltaTime * Time.deltaTime;
		transform.Translate (moveDistance * Vector3.forward);

		// Because * and % share precedence, this is (0.3 × log term) mod 0.25, which keeps the
		// pitch in [0.9, 1.15). At minSpeed the log of 1 is 0, so the pitch is 0.9.
		swimSound.pitch = 0.9f + 0.3f * Mathf.Log (3 * (currentSpeed - minSpeed) + 1) % 0.25f;
		swimSound.volume = Mathf.MoveTowards (swimSound.volume, 1, 0.5f * Time.deltaTime);
	}

	private void LateUpdate ()
	{
		// The field of view eases toward its default plus the boost, so a full 25 boost widens it
		// by 25.
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov + additionalSpeed, 2 * Time.deltaTime);
	}

	public void CoinRush ()
	{
		PickUps.instance.magnetTimer = headstartTime = 10;

		speedSound.Play();
		headstartParticle.Play ();

		// Unlike the headstarts, a coin rush leaves the base speed unchanged.
		Enemies.instance.Explode (70);
	}

	public void Headstart ()
	{
		// The next Update clamps the raised base speed back to maxSpeed.
		basicSpeed += 3;
		PickUps.instance.magnetTimer = headstartTime = 10;

		headstartSound.Play();
		headstartParticle.Play ();
	}

	public void SuperHeadstart ()
	{
		basicSpeed += 5;
		PickUps.instance.magnetTimer = headstartTime = 15;

		megaHeadstartSound.Play ();
		headstartParticle.Play ();
	}

	public float AdditionalSpeed
	{
		get { return additionalSpeed; }
		set { additionalSpeed = value; }
	}

	public float HeadstartTime
	{
		get { return headstartTime; }
	}

	public float BasicSpeed
	{
		get { return basicSpeed; }
	}

	public float CurrentSpeed
	{
		get { return currentSpeed; }
	}

	public float Acceleration
	{
		get { return acceleration; }
		set { acceleration = value; }
	}
}
