/*
 * Eases the menu camera toward a target transform each frame while fading fadeSprite out at one
 * unit per second. SetTargetNow jumps straight to the target and resets the fade to fully opaque,
 * so a cut is covered by the fade. The points list maps fish ids to camera points and to selection
 * markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuCamera : MonoBehaviour
{
    public static MenuCamera instance;

    public float camSpeed;
    public UISprite fadeSprite;
    public List<Transform> points;

    private Transform target;
    private GameObject currentPoint;

    void Awake()
    {
        instance = this;
        // Restores the marker for the saved fish as soon as the camera exists.
        UpdateSelection(PlayerPrefs.GetInt("currentFish", 0));
    }

    void LateUpdate()
    {
        fadeSprite.alpha = Mathf.MoveTowards(fadeSprite.alpha, 0f, 1f * Time.deltaTime);

        if(target != null)
        {
            // Each frame covers camSpeed × deltaTime of the remaining distance and rotation.
            transform.position = Vector3.Lerp(transform.position, target.position, camSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, camSpeed * Time.deltaTime);
        }
    }

    public void SetTarget(Transform position)
    {
        target = position;
    }

    public void SetTargetNow(Transform position)
    {
		fadeSprite.alpha=1;
        target = position;
        transform.position = target.position;
        transform.rotation = target.rotation;
    }

    public void UpdatePoint(int id)
    {
        // The id wraps on the list size: with 4 points, id 5 uses point 1.
        SetTarget(points[id % points.Count]);
    }

    public void UpdateSelection(int id)
    {
        // The previous marker is hidden first, so only one marker is active at a time.
        SetCurrentPointActive(false);
        currentPoint = points[id % points.Count].gameObject;
        currentPoint.SetActive(true);
    }

    public void SetCurrentPointActive(bool value)
    {
        if(currentPoint != null)
        {
            currentPoint.SetActive(value);
        }
    }
}
