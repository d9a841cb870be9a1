/*
 * Tutorial hint overlay that animates a tap pointer and the ronia object for the current step.
 * Start hides the overlay if the tutorial pref is not 0. ActivateStep shows it for a given step
 * and restarts the timer. Update moves the hints for that step and hides the overlay once
 * Enemies.instance.TutorialStep drops below zero.
 */
using UnityEngine;

public class TutPopup : MonoBehaviour
{
    public static TutPopup instance;
    
    public GameObject ronia;
    public GameObject tap;
    public GameObject label;

    public GameObject player;

    int currentStep;
    float timer;
    
    private Vector3 roniaPos;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The resting position is captured before any offset, and each frame's offset is added to
        // it.
        roniaPos = ronia.transform.localPosition;
        gameObject.SetActive(PlayerPrefs.GetInt("tutorial", 0) == 0);
    }
    
    public void ActivateStep(int step)
    {
        currentStep = step;
        timer = 0;
        ronia.SetActive(true);
        tap.SetActive(true);
        if (step == 4)
            label.SetActive(true);
        gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // t follows a cosine over each second: 100 at the start of a cycle, 0 at half a second,
        // and close to -100 near its end.
        float t = Mathf.Cos((timer % 1f) * Mathf.PI) * 100f;

        switch (currentStep)
        {
            case 0:
                // Steps 0 and 1 hide the hint once the player passes x 2 or -2 and show it again
                // if the player moves back.
                if (player.transform.position.x >= 2)
                {
                    tap.SetActive(false);
                    ronia.SetActive(false);
                }
                else
                {
                    if (!ronia.activeSelf)
                    {
                        tap.SetActive(true);
                        ronia.SetActive(true);
                    }
                    UpdateRonia(Vector3.left * t);
                }
                break;
            case 1:
			{
                if (player.transform.position.x <= -2)
                {
                    tap.SetActive(false);
                    ronia.SetActive(false);
                }
                else
                {
                    if (!ronia.activeSelf)
                    {
                        tap.SetActive(true);
                        ronia.SetActive(true);
                    }
                    UpdateRonia(Vector3.right * t);
                }
                break;
            }
            // Steps 2 and 3 swing the hint up or down with no condition for hiding it.
            case 2:
                UpdateRonia(Vector3.up * t);
                break;
            case 3:
            {
                UpdateRonia(-Vector3.up * t);
                break;
            }
            case 4:
            {
                tap.transform.localPosition = Vector3.up * 150;
                // In step 4 the tap blinks twice per second, showing from 0.3 to 0.45 and from
                // 0.55 to 0.7 of each cycle.
                tap.SetActive((timer % 1f > 0.3f && timer % 1f < 0.45f) || (timer % 1f > 0.55f && timer % 1f < 0.7f));
                ronia.transform.localPosition = roniaPos + Vector3.up * 150;
                break;
            }
        }
        timer += Time.deltaTime;

        if (Enemies.instance.TutorialStep < 0)
        {
            gameObject.SetActive(false);
        }
    }

    void UpdateRonia(Vector3 position)
    {
        tap.transform.localPosition = position;
        // The tap shows only from 0.2 to 0.8 of each one-second cycle.
        tap.SetActive(timer % 1f > 0.2f && timer % 1f < 0.8f);
        ronia.transform.localPosition = roniaPos + position;
    }
}
