/*
 * Moves a lift along its local Y axis, up to 35.59 over 20 s. On level 10 this happens at start
 * and then enables third-person controls; from a button it then starts placing objects on the same
 * game object. GoDown lowers it over 90 s at constant speed and then prompts walking to the
 * loader.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Utility;

public class SkyScraperLeft : MonoBehaviour
{
    public GameObject lift;
    public GameObject thirPersonControls;

    // Start is called before the first frame update
    void Start()
    {
        if (Preferences.Instance.Level == 10)
        {
            GoUpNow1();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void GoUpNow1()
    {
        lift.transform.DOLocalMoveY(35.59f, 20).OnComplete(() =>
        {
            thirPersonControls.SetActive(true);
        });
    }

    public void GoUpNow(GameObject button)
    {
        button.SetActive(false);
        lift.transform.DOLocalMoveY(35.59f, 20).OnComplete(() =>
        {
            gameObject.GetComponent<PlacingObjects>().PlacingNow();
        });
    }

    public void GoDown()
    {
        lift.transform.DOLocalMoveY(1.72f, 90).SetEase(Ease.Linear).OnComplete(() =>
        {
            print("Drive loader now");
            FindObjectOfType<MissionAI>().txtStory.text = "Walk to the loader";
            FindObjectOfType<MissionAI>().ShowBriefening();
        });
    }
}
