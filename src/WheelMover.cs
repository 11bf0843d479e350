using UnityEngine;

public class WheelMover : MonoBehaviour
{
    [Header("Select any of rotation axis")] public bool X;
    public bool Y;
    public bool Z;

    public float turnSpeed = 10;
    public float direction = 1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is per frame, not scaled by deltaTime, so speed follows frame rate. Several
        // axes may be set.
        if (X)
        {
            transform.Rotate(turnSpeed * direction, 0, 0);
        }

        if (Y)
        {
            transform.Rotate(0, turnSpeed * direction, 0);
        }

        if (Z)
        {
            transform.Rotate(0, 0, turnSpeed * direction);
        }
    }
}
