/*
 * Spins this object about its local z axis: while the left mouse button is held, drag movement
 * turns it, otherwise it turns by sensitivity degrees each frame, reversed when counterclockwise
 * is set.
 */
using UnityEngine;

public class ViewItem : MonoBehaviour 
{
    public float sensitivity;
    public bool counterclockwise;

    private Vector3 mouseReference;
    private Vector3 mouseOffset;
    private Vector3 rotation;

    void Start()
    {
        rotation = Vector3.zero;
    }

    void Update()
    {
        //automatic rotation if not affected by click and drag
        if (Input.GetMouseButtonDown(0))
        {
            mouseReference = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            mouseOffset = (Input.mousePosition - mouseReference);
            // Both axes add: moving 10 right and 5 up with sensitivity 0.2 turns it by -3 degrees.
            rotation.z = -(mouseOffset.x + mouseOffset.y) * sensitivity;
            transform.Rotate(rotation);
            mouseReference = Input.mousePosition;
        }
        else
        {

            if (!counterclockwise)
            {
                transform.Rotate(Vector3.forward * sensitivity);
            }
            else
            {
                transform.Rotate(Vector3.forward * -sensitivity);
            }
        }
    }
}
