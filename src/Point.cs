using UnityEngine;

public class Point : MonoBehaviour
{
    public bool Assigned = false;

    // Start is called before the first frame update
    void Start()
    {
        // Assigned is reset to false on start, whatever the Inspector set.
        Assigned = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
