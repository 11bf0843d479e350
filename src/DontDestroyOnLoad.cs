/*
 * Keeps the first instance's object alive across scene loads; a static flag makes each later
 * instance destroy its own object.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    static bool created = false;

    void Awake()
    {
        Debug.Log("Dont destroy : " + this.gameObject.name);
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
