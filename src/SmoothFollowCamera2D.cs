/*
 * Follows a target in LateUpdate, after other objects have moved, closing part of the gap each
 * frame and clamping to bounds. The bounds start collapsed onto the starting position, so the
 * camera cannot leave it until the four setters widen them. Room transitions pause and resume
 * following.
 */
using UnityEngine;

public class SmoothFollowCamera2D : MonoBehaviour
{
    public Transform target;
    public bool followTarget;
    public bool isRoomTransition;

    public float minY, maxY, minX, maxX;

    protected float smoothTime;
    private Vector3 velocity = Vector3.zero;

    public float normalSmoothTime = 0.15f;
    public float quickSmoothTime = 0.05f;
    public float rangeOfQuickActivation = 20f;

    public bool pixelLocked = true;

    void Start()
    {
        if (target)
        {
            // Following starts only when a target is assigned before Start; turning followTarget
            // on later also needs a target.
            followTarget = true;
        }

        isRoomTransition = false;
        SetInitialCameraBounds();
    }

    void SetInitialCameraBounds() {
        maxX = transform.position.x;
        minX = transform.position.x;
        maxY = transform.position.y;
        minY = transform.position.y;
    }

    private void LateUpdate()
    {
        if (followTarget)
        {
            NormalFollowTarget();
        }
    }

    void NormalFollowTarget()
    {
        Vector3 targetPosition = target.position;
        targetPosition.z = transform.position.z;

        smoothTime = normalSmoothTime;

        // The distance uses x and y only; beyond 20 units the shorter smooth time lets the camera
        // catch up faster.
        if (Vector2.Distance(transform.position, targetPosition) > rangeOfQuickActivation) {
            smoothTime = quickSmoothTime;
        }

        float distanceX = targetPosition.x - transform.position.x;
        float distanceY = targetPosition.y - transform.position.y;
        // Each frame covers deltaTime / smoothTime of the gap: at 60 fps that is about 11% with
        // 0.15 s and about 33% with 0.05 s.
        float deltaTimeSmoothing = Time.deltaTime / smoothTime;
        velocity = new Vector3(distanceX * deltaTimeSmoothing, distanceY * deltaTimeSmoothing, 0);
        transform.Translate(velocity, Space.World);
        // Keep the camera within its boundaries.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);

    }



    // Handle notifying the when a room transition is starting via a function call
    public void SetRoomTransitionStart() {
        followTarget = false;
    }

    // Handle notifying the camera when a room transition is finishing via a function call
    public void SetRoomTransitionFinish() {
        followTarget = true;
    }
    public void SetMinX(float minX) {
        this.minX = minX;
    }
    public void SetMaxX( float maxX) {
        this.maxX = maxX;
    }
    public void SetMaxY(float maxY) {
        this.maxY = maxY;
    }
    public void SetMinY(float minY) {
        this.minY = minY;
    }
}
