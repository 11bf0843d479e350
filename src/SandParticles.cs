/*
 * When its particles hit an object named UpComing on level 7 or 9, raises that object with a tween
 * and reports one progress step when it arrives.
 */
using DG.Tweening;
using UnityEngine;

public class SandParticles : MonoBehaviour
{
    public float upComingValue = 2;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnParticleCollision(GameObject other)
    {
        print("Collision with: " + other.gameObject.name);
        if (other.gameObject.name == "UpComing")
        {
            if (Preferences.Instance.Level == 7)
            {
                other.transform.DOLocalMoveY(7.84f, 10f).OnComplete(() =>
                {
                    FindObjectOfType<ProgressBar>().Progress(100);
                });
                // Once that box collider is gone, particles no longer hit the object through it,
                // so the rise starts only once.
                Destroy(other.GetComponent<BoxCollider>());
            }
            else if (Preferences.Instance.Level == 9)
            {
                other.transform.DOLocalMoveY(10f, 15f).OnComplete(() =>
                {
                    FindObjectOfType<ProgressBar>().Progress(100);
                });
                Destroy(other.GetComponent<BoxCollider>());
            }
        }
    }
}
