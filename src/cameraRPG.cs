/*
 * Follows a target through a static instance, easing each frame toward the target position minus
 * offset. It does nothing while paused or when no target is set.
 */
using UnityEngine;

public class cameraRPG : MonoBehaviour
{
    public static cameraRPG instance;
    public Transform focus;
    public Vector3 offset;
    public float smoothTime = 2;
    public bool isPaused;

    

    private void Awake()
    {
        instance = this;
    }

    public void SetTarget(Transform target)
    {
        focus = target;
    }

    // Update is called once per frame
    void Update()
    {
        if (focus == null)
        {
            return;
        }

        if (isPaused)
        {
            return;
        }
        // Covers deltaTime times smoothTime of the remaining distance each frame. For example, at
        // 50 fps with smoothTime 2 that is 0.02 × 2 = 4%.
        transform.position = Vector3.Lerp(transform.position, focus.position - offset, Time.deltaTime * smoothTime);
    }

    public void Teleport(Vector3 newLocation)
    {
        // Jumps straight to the target without easing, using the same offset rule as Update.
        transform.position = newLocation - offset;
    }
}
