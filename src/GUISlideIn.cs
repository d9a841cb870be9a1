/*
 * Slides this transform from startPos to the local position it had at Awake each time it is
 * enabled, easing by real time.
 */
using UnityEngine;

public class GUISlideIn : MonoBehaviour
{
    public Vector2 startPos;
    public float speed;

    Vector2 endPos;
    Vector2 pos;

    float deltaTime;
    
    void Awake()
    {
        endPos = transform.localPosition;
    }

    void OnEnable()
    {
        transform.localPosition = pos = startPos;
        deltaTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // deltaTime holds the last frame's timestamp and becomes elapsed real seconds here, so the
        // slide still moves when the game is paused.
        deltaTime = Time.realtimeSinceStartup - deltaTime;

        // Each frame covers speed × elapsed of the remaining distance; with speed 5 and 0.02 s it
        // covers 10%.
        pos.x = Mathf.Lerp(pos.x, endPos.x, speed * deltaTime);
        pos.y = Mathf.Lerp(pos.y, endPos.y, speed * deltaTime);

        transform.localPosition = pos;

        deltaTime = Time.realtimeSinceStartup;
    }
}
