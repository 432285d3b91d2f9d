/*
 * Moves this object to the world point under a finger press, keeping its current z distance from
 * the main camera. The handler is added on enable and removed on disable.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour
{

    void OnEnable()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
    }

    void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        transform.position = GetWorldPos(fingerPos);

    }

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera c = Camera.main;
        return c.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - c.transform.position.z)));
    }

}
