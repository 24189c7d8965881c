/*
 * Places the camera a quarter farther out than the target, along the target's direction from the
 * world origin, at height 0.6. It aims back at the origin, so the target is between the camera and
 * the center. Touch, mouse and scroll input still update distance and the two angles with
 * clamping, and Reset restores their starting values. This runs in LateUpdate, after the target
 * has moved this frame.
 */
using UnityEngine;

public class FollowingCamera2 : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset;

    [SerializeField] private float distance = 2.0f;
    [SerializeField] private float polarAngle = 90.0f;
    [SerializeField] private float azimuthalAngle = 180.0f;

    [SerializeField] private float minDistance = 2.0f;
    [SerializeField] private float maxDistance = 6.0f;
    [SerializeField] private float minPolarAngle = 15.0f;
    [SerializeField] private float maxPolarAngle = 165.0f;

    [SerializeField] private float mouseXSensitivity = 1.0f;
    [SerializeField] private float mouseYSensitivity = 1.0f;
    [SerializeField] private float scrollSensitivity = 1.0f;
    [SerializeField] private float pinchSensitivity = 0.01f;

    private float backDist;

    void LateUpdate()
    {
        if (Input.touchCount >= 2)
        {
            // Pinch with two fingers
            Touch TouchA = Input.GetTouch(0);
            Touch TouchB = Input.GetTouch(1);

            Vector2 TouchAPrevPos = TouchA.position - TouchA.deltaPosition;
            Vector2 TouchBPrevPos = TouchB.position - TouchB.deltaPosition;

            float prevDist = Vector2.Distance(TouchAPrevPos, TouchBPrevPos);
            // The change in spacing between two fingers since the last frame. Pinching in gives a
            // negative value, which raises distance up to the 6 limit.
            float dist = Vector2.Distance(TouchA.position, TouchB.position) - prevDist;

            distance -= dist * pinchSensitivity;
            distance = Mathf.Clamp(distance, minDistance, maxDistance);
        }
        else if (Input.touchCount == 1)
        {
            // Drag with one finger
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Moved)
            {
                updateAngle(touch.deltaPosition.x * 0.1f, touch.deltaPosition.y * 0.1f);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // Drag with a mouse (for debugging)
            updateAngle(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }

        updateDistance(Input.GetAxis("Mouse ScrollWheel"));
        var x = target.transform.position.x;
        var z = target.transform.position.z;
        // The target's height is ignored. A target at (3, 0, 2) puts the camera at (3.75, 0.6,
        // 2.5), looking toward (0, 0, 0).
        transform.position = new Vector3(1.25f * x, 0.6f, 1.25f*z);
        var lookAtPos = Vector3.zero;
        transform.LookAt(lookAtPos);

    }
    private void updateAngle(float x, float y)
    {
        // Azimuth wraps within 0..360; the polar angle is held between 15 and 165.
        azimuthalAngle = Mathf.Repeat(azimuthalAngle - x * mouseXSensitivity, 360.0f);
        polarAngle = Mathf.Clamp(polarAngle + y * mouseYSensitivity, minPolarAngle, maxPolarAngle);
    }

    private void updateDistance(float scroll)
    {
        distance = Mathf.Clamp(distance - scroll * scrollSensitivity, minDistance, maxDistance);
    }
    public void Reset()
    {
        distance = 2.0f;
        polarAngle = 90.0f;
        azimuthalAngle = 180.0f;
    }
}
