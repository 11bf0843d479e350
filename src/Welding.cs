/*
 * Counts welding time while a Rod stays in the trigger, showing the first child as an effect, and
 * finishes a weld once count reaches 30. Each finished weld removes the rod's box collider; the
 * fifth completes the level, while earlier ones reset the counter, prompt for the next connection
 * and add a progress step. Leaving the trigger pauses counting without resetting it.
 */
using UnityEngine;

public class Welding : MonoBehaviour
{
    public float count;
    int myCount;
    public bool work;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (work)
        {
            // count rises per frame, not per second, so at 60 fps it reaches 30 after 300 frames,
            // about 5 s.
            count += 0.1f;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "Rod")
        {
            if (count >= 30)
            {
                Destroy(other.gameObject.GetComponent<BoxCollider>());
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                myCount++;
                if (myCount >= 5)
                {
                    FindObjectOfType<GameManager>().LevelComplete();
                }
                else
                {
                    work = false;
                    count = 0;
                    FindObjectOfType<MissionAI>().txtStory.text = "Connect the next one";
                    FindObjectOfType<MissionAI>().ShowBriefening();
                    FindObjectOfType<ProgressBar>().Progress(100);
                }
            }
            else
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
                work = true;
                print("yah welding now");
            }
        }

        if (other.gameObject.name == "Destroy")
        {
            Destroy(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Rod")
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            work = false;
        }
    }
}
