/*
 * On level 3 a collision with Destroyer removes this object; on level 1 entering the Final trigger
 * reports one progress step.
 */
using UnityEngine;

public class PickObjects : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "Destroyer" && Preferences.Instance.Level == 3)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Final" && Preferences.Instance.Level == 1)
        {
            FindObjectOfType<ProgressBar>().Progress(100);
        }
    }
}
