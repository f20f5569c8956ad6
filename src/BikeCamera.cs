using UnityEngine;

/// <summary>
/// Follow camera on the main camera. GameManager sets target to the spawned bike, and GameStop
/// disables this script so StartCamAnimation can orbit the bike.
/// </summary>
public class BikeCamera : MonoBehaviour {

    public Transform target;
    public float distance = 6;
    public float height = 2.5f;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position - target.forward * distance + Vector3.up * height;
            transform.LookAt(target);
        }
    }
}
