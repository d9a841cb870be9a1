/*
 * Shows one popup that closes on a press after half a second of real time and, when disabled,
 * activates the next popup in its chain.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    private const float waitTime = 0.5f;
    public GameObject nextPopup;
    private float timer;

    void Start()
    {
        timer = Time.realtimeSinceStartup;
    }

    private void OnEnable()
    {
        timer = Time.realtimeSinceStartup;
    }

    void OnDisable()
    {
        if(nextPopup != null)
            nextPopup.SetActive(true);
    }

    void OnPress(bool isDown)
    {
        if (Time.realtimeSinceStartup - timer > waitTime)
            gameObject.SetActive(false);
    }

   }
