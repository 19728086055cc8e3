using UnityEngine;

/// <summary>
/// The on-screen wheel: while the pointer is held it turns by the angle that the pointer sweeps
/// around its centre, within 200 degrees either way; let go, it returns to 0.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    float angle;
    float lastAngle;
    bool held;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 d = Input.mousePosition - transform.position;
            // Clockwise from straight up, so a turn to the right is positive.
            float a = Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg;
            if (held)
            {
                angle = Mathf.Clamp(angle + Mathf.DeltaAngle(lastAngle, a), -200, 200);
            }
            lastAngle = a;
            held = true;
        }
        else
        {
            held = false;
            angle = 0;
        }
    }

    public float GetAngle()
    {
        return angle;
    }
}
