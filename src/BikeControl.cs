using UnityEngine;

/// <summary>
/// Rider input on each bike prefab. GameManager sets activeControl at "Go" and GameStop clears it;
/// on Android GameManager switches controlMode to touch.
/// </summary>
public class BikeControl : MonoBehaviour {

    public ControlMode controlMode = ControlMode.simple;
    public bool activeControl;
    public float speed = 20;
    public float turnSpeed = 60;

    void Update()
    {
        if (activeControl)
        {
            float throttle;
            float steer;
            if (controlMode == ControlMode.touch)
            {
                // A finger down throttles; tilting the device steers.
                throttle = Input.touchCount > 0 ? 1 : 0;
                steer = Input.acceleration.x;
            }
            else
            {
                throttle = Input.GetAxis("Vertical");
                steer = Input.GetAxis("Horizontal");
            }
            transform.Rotate(Vector3.up, steer * turnSpeed * Time.deltaTime);
            GetComponent<Rigidbody>().velocity = transform.forward * (throttle * speed);
        }
    }
}
