/*
 * Each LateUpdate copies Target's x and y into the camera's position while keeping its own z;
 * Awake stores the latest camera in Instance.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Transform Target;

    private void Awake()
    {
        Instance = this;
    }

    private void LateUpdate()
    {
        if (Target != null)
        {
            transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z);
        }
    }
}
