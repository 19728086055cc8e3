using UnityEngine;

/// <summary>
/// Drives the player's car through its Rigidbody's velocity, along its heading.
/// </summary>
public class CarController : MonoBehaviour
{
    public float topSpeed = 30;
    public float reverseSpeed = 10;
    public float acceleration = 8;
    public float brakeForce = 20;
    /// <summary>
    /// Degrees of heading a unit travelled at full lock.
    /// </summary>
    public float turnRate = 2;

    Rigidbody mBody;
    float speed;
    bool handbrakeOn;

    void Awake()
    {
        mBody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// accel 0..1 speeds up forward; footbrake below 0 brakes, then reverses; handbrake above 0
    /// brakes to a stop and holds until breakUp.
    /// </summary>
    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
        if (handbrake > 0)
        {
            handbrakeOn = true;
        }
        if (handbrakeOn)
        {
            speed = Mathf.MoveTowards(speed, 0, brakeForce * Time.deltaTime);
        }
        else if (accel > 0)
        {
            speed = Mathf.Min(speed + accel * acceleration * Time.deltaTime, topSpeed);
        }
        else if (footbrake < 0)
        {
            speed = Mathf.Max(speed + footbrake * (speed > 0 ? brakeForce : acceleration) * Time.deltaTime, -reverseSpeed);
        }
        float turn = Mathf.Clamp(steering, -1, 1) * turnRate * speed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + turn, 0);
        mBody.velocity = transform.forward * speed;
    }

    public void breakUp()
    {
        handbrakeOn = false;
    }
}
