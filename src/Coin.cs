/// <summary>
/// Spins and lifts a coin each frame, faster every frame, and destroys it above height 35.
/// </summary>
public class Coin : UnityEngine.MonoBehaviour
{
    int cout;
    float spd = .01f;

    void Start()
    {

    }

    void Update()
    {
        transform.rotation = UnityEngine.Quaternion.Euler(cout, cout, 0);
        transform.position += UnityEngine.Vector3.up * spd;
        cout += 10;
        // Rises 0.01 units more each frame than the frame before.
        spd += .01f;
        if (transform.position.y > 35)
        {
            UnityEngine.Object.Destroy(transform.gameObject);
        }
    }
}
