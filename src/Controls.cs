/*
 * Drives the player's sideways lane changes, jumps, dives and the matching fish tilt, sounds,
 * splash and wake smoke. GoLeft and GoRight only move target, and the bump and jump methods arm
 * the timers. Each Update then eases the position toward those values. State is shared through the
 * Controls, PlayerInit, Stats and Movement singletons, and Start needs PlayerInit.instance.Fish to
 * exist already.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controls : MonoBehaviour
{
    const float maxTurnAngle = 30f;
    const float maxTurnTime = 0.3f;

    /// <summary>
    /// Outer lane bounds. Lanes sit every 2 units, so a target of ±4 lies past ±2.5 and causes a
    /// bump back.
    /// </summary>
    const float maxX = 1.0f * 2.5f;
    const float minX = -1.0f * 2.5f;

    const float maxVerticalTime = 1f;
    const float maxVerticalAngle = 20f;
    const float gravity = -9.81f;

    public static Controls instance;

    public Vector3 maxRot;

    public ParticleSystem SkidSmokeB;
    public ParticleSystem splash;
    public List<AudioSource> crashSounds;
    public AudioSource turnSound;
    public AudioSource splashSound;
    public AudioSource diveSound;
    public AudioSource jumpSound;

    bool isBump;
    bool isJump;
    float verticalTime;
    float start;
    float target;
    float turnTime;
    float turnDuration;

    Transform fish;

    /// <summary>
    /// Maps 0 to 0 and 1 to 1 with an S-shaped curve plus a small cosine wobble. At t=0 both terms
    /// are 0, and at t=1 the sine part is 1 and the cosine part is 0.
    /// </summary>
    float ease(float t)
    {
        float e1 = (Mathf.Exp(t) - 1) / (Mathf.Exp(1) - 1);
        float ease1 = 0.5f * (Mathf.Sin(Mathf.PI * (t - 0.5f)) + 1f);
        return ease1 + 0.125f * (Mathf.Cos(2 * Mathf.PI * (e1 + 0.5f)) + 1f);
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        isBump = false;
        verticalTime = 0;
        start = 0;
        target = 0;
        turnTime = 0;
        turnDuration = 0;
        fish = PlayerInit.instance.Fish.transform;
        SkidSmokeB.transform.localPosition = Vector3.zero;
        SkidSmokeB.transform.localEulerAngles = Vector3.zero;
        SkidSmokeB.Play();
    }

    public void Revive()
    {
        isBump = false;
        // Snaps target to the nearest of the lanes -2, 0 and 2, and sets start equal to it so no
        // turn is in progress.
        if (transform.position.x > 1) target = 2;
        else if (transform.position.x < -1) target = -2;
        else target = 0;
        start = target;
        verticalTime = 0;
        turnTime = 0;
        turnDuration = 0;
        fish.localEulerAngles = Vector3.zero;
        SkidSmokeB.transform.localPosition = Vector3.zero;
        SkidSmokeB.transform.localEulerAngles = Vector3.zero;
        SkidSmokeB.Play();
    }

    void OnDisable()
    {
        fish.localEulerAngles = Vector3.zero;
        SkidSmokeB.Stop();
        SkidSmokeB.Clear();
    }

    public void GoLeft()
    {
        // The target may step as far as -4, and Update then treats that as an edge hit.
        if(!Stats.instance.isDead && target > -2*2.0f)
        {
            turnSound.Play();
            // A new press mid-turn gets a shorter duration. Example: with 0.1 s left, the next
            // turn lasts 0.2 s and begins from the current x.
            turnDuration = maxTurnTime - turnTime;
            turnTime = turnDuration;
            start = transform.position.x;
            target -= 2.0f;
        }
    }

    public void GoRight()
    {
        if (!Stats.instance.isDead && target < 2 * 2.0f)
        {
            turnSound.Play();
            turnDuration = maxTurnTime - turnTime;
            turnTime = turnDuration;
            start = transform.position.x;
            target += 2.0f;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Holds the player still for the first 3 seconds of the timer when the tutorial preference
        // is 1.
        if (PlayerInit.instance.Timer < 3 && PlayerPrefs.GetInt("tutorial", 0) == 1) return;

        // Reached only after stepping to the ±4 target. The bump sends the target back one lane
        // and plays a crash sound.
        if (transform.position.x < minX && target < minX)
        {
            BumpRight();
        }
        else if (transform.position.x > maxX && target > maxX)
        {
            BumpLeft();
        }

        Vector3 pos = transform.position;
        Vector3 rot = fish.localEulerAngles;

        if (turnTime > 0 && turnDuration > 0)
        {
            // The countdown in turnTime turns into progress from 0 to 1 through ease, which blends
            // x from start to target.
            pos.x = start + (target - start) * ease(1.0f - turnTime / turnDuration);
            turnTime -= Time.deltaTime;
        }
        else
        {
            // Once the turn ends, x snaps to target. A pending bump clears its tilt here.
            pos.x = target;

            if (isBump)
            {
                rot.y = 0;
                isBump = false;
            }
        }

        // Works out to 100 degrees per second of yaw toward ±30 degrees, or back to 0 within 0.1
        // units of the target.
        float turnSpeed = maxTurnAngle * 100f/30f * Time.deltaTime;

        if (target > pos.x + 0.1f)
        {
            rot.y = Mathf.MoveTowardsAngle(rot.y, maxTurnAngle, turnSpeed);
        }
        else if (target < pos.x - 0.1f)
        {
            rot.y = Mathf.MoveTowardsAngle(rot.y, -maxTurnAngle, turnSpeed);
        }
        else
        {
            rot.y = Mathf.MoveTowardsAngle(rot.y, 0f, turnSpeed);
        }

        if (verticalTime > 0)
        {
            // verticalTime runs from 1 down to 0, faster when BasicSpeed is above minSpeed.
            verticalTime = Mathf.MoveTowards(verticalTime, 0, Time.deltaTime * (Movement.instance.BasicSpeed / Movement.instance.minSpeed));

            if (isJump)
            {
                // Parabola that is 0 at both ends. At verticalTime 0.5 a jump reaches y 6, while a
                // dive reaches y -2 with the formula below.
                pos.y = -6f * verticalTime * (verticalTime - 1f) / 0.25f;
            }
            else
            {
                pos.y = 2f * verticalTime * (verticalTime - 1f) / 0.25f;
            }


            // MoveTowards lands exactly on 0, which makes y exactly 0 and marks the landing.
            if (pos.y == 0)
            {
                pos.y = 0;
                verticalTime = 0;
                if (isJump)
                    splashSound.Play();
                PlayerInit.instance.Animator.SetTrigger("run");
                PlaySplash();
            }
            // Pitches the fish up for a jump and down for a dive, one full sine cycle over the
            // arc.
            rot.x = (isJump ? maxVerticalAngle : -maxVerticalAngle) * Mathf.Sin(2 * Mathf.PI * verticalTime / maxVerticalTime);
        }

        fish.localEulerAngles = rot;
        transform.position = pos;
        
        // Offsets the smoke by the negative height and matches the player's yaw.
        SkidSmokeB.transform.localPosition = -Vector3.up * transform.position.y;
        SkidSmokeB.transform.localEulerAngles = Vector3.up * transform.eulerAngles.y;

        if (SkidSmokeB.isPlaying)
        {
            // The smoke stops while airborne above the surface and restarts at or below it, so it
            // also plays during dives.
            if (transform.position.y > 0)
            {
                SkidSmokeB.Stop();
            }
        }
        else if (SkidSmokeB.isStopped)
        {
            if (transform.position.y <= 0)
            {
                SkidSmokeB.Play();
            }
        }
    }

    public void BumpLeft()
    {
        // Picks a random crash clip with a pitch between 0.7 and 1.3 for variety.
        AudioSource sound = crashSounds[UnityEngine.Random.Range(0, crashSounds.Count)];
        sound.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
        sound.Play();
        GoLeft();
        isBump = true;
    }

    public void BumpRight()
    {
        AudioSource sound = crashSounds[UnityEngine.Random.Range(0, crashSounds.Count)];
        sound.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
        sound.Play();
        GoRight();
        isBump = true;
    }

    public void StartJump()
    {
        // Ignored while a jump or dive is still running.
        if (verticalTime == 0)
        {
            verticalTime = maxVerticalTime;
            isJump = true;
            jumpSound.Play();
            PlaySplash();
            PlayerInit.instance.Animator.SetTrigger("idle");
        }
    }

    public void StartDive()
    {
        if (verticalTime == 0)
        {
            verticalTime = maxVerticalTime;
            isJump = false;
            diveSound.Play();
            PlaySplash();
            Stats.instance.counters[Stats.CounterType.Dive]++;
            PlayerInit.instance.Animator.SetTrigger("idle");
        }
    }

    void PlaySplash()
    {
        // Places the splash ahead of the player, scaled by speed. At CurrentSpeed equal to
        // minSpeed it sits 2.5 units forward.
        Vector3 dir = maxX * (Movement.instance.CurrentSpeed / Movement.instance.minSpeed) * Vector3.forward;

        splash.transform.position = transform.position + dir;

        splash.Play();
    }
}
