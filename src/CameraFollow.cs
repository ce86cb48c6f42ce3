/*
 * Moves the camera smoothly toward the target's x, limited to the range from minX to maxX, at a
 * fixed height and depth.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;

    public float FollowSpeed = 2f;
    public float maxX;
    public float minX;
    private float startY;

    void Start()
    {
        // The height is taken once at start, one unit above where the camera began, so the camera
        // never follows the target vertically.
        startY = transform.position.y + 1;
    }
    void Update()
    {
        float clampedX = Mathf.Clamp(target.position.x, minX, maxX);

        Vector3 newPosition = new Vector3(clampedX, startY, -10f);
        // Each frame covers a fraction FollowSpeed * deltaTime of the remaining gap. For example,
        // 2 * 0.016 = 0.032 at 60 fps.
        transform.position = Vector3.Slerp(transform.position, newPosition, FollowSpeed * Time.deltaTime);
    }


}
