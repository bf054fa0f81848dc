using UnityEngine;

// The level's camera: stays behind the car and above it, and looks at it.
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance; // behind the car, set by the zoom (CameraLevel)
    public float height; // above the car, set by the view (CameraView)
    public float damping = 3; // how fast the camera catches up

    public void GetTarget()
    {
        target = GameObject.FindGameObjectWithTag("CarGO").transform;
    }

    public void SetLevel(int level)
    {
        distance = 4 + 2 * level;
    }

    public void SetView(int view)
    {
        height = 1 + 1.5f * view;
    }

    void LateUpdate()
    {
        Vector3 wanted = target.position - target.rotation * Vector3.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
        transform.LookAt(target);
    }
}
