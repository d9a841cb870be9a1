/*
 * Each time the panel is enabled, it flings the child draggable panel with a huge downward
 * momentum. After one second it overwrites the momentum every frame with a near-zero value, which
 * halts the motion.
 */
using UnityEngine;

public class AutoScrollPanel : MonoBehaviour
{
    UIDraggablePanel dragPanel;

    float timer = 1f;

    void Awake()
    {
        dragPanel = GetComponentInChildren<UIDraggablePanel>();
    }

    void OnEnable()
    {
        dragPanel.currentMomentum = -100000 * Vector3.up;
        timer = 1;
    }

    void Update()
    {
        if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
        if (timer <= 0)
        {
            dragPanel.currentMomentum = 0.001f * Vector3.up;
        }
    }
}
