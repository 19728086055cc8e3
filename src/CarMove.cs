/// <summary>
/// Moves the object each frame along its local axes from Vertical and Horizontal input, at 0.1
/// units per full axis value.
/// </summary>
public class CarMove : UnityEngine.MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        transform.Translate(UnityEngine.Vector3.forward * UnityEngine.Input.GetAxis("Vertical") * .1f);
        transform.Translate(UnityEngine.Vector3.right * UnityEngine.Input.GetAxis("Horizontal") * .1f);
    }
}
