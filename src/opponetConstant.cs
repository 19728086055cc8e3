using UnityEngine;

/// <summary>
/// Traffic car: moves ahead along its heading by speed each fixed step, counts once in
/// M.mCrossCar when the player's car passes it, and goes back to Road's pool when it is more than
/// a road tile away.
/// </summary>
public class opponetConstant : MonoBehaviour
{
    public float speed;
    Transform mCar;
    bool ahead;

    void Start()
    {
        mCar = FindObjectOfType<Car>().transform;
    }

    void FixedUpdate()
    {
        transform.position += transform.forward * speed;
        bool nowAhead = Vector3.Dot(transform.position - mCar.position, mCar.forward) > 0;
        if (ahead && !nowAhead)
        {
            M.mCrossCar++;
        }
        ahead = nowAhead;
        if (Vector3.Distance(transform.position, mCar.position) > 200)
        {
            gameObject.SetActive(false);
        }
    }
}
