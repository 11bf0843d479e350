/*
 * Drives a pump filling sequence: a button starts two chained 5 s rotations, part6 then part5,
 * after which the controls, filling particles and interaction collider are switched on. Pointer
 * down and up handlers set flags that Update reads every frame to turn basePart left or right,
 * scaled by rotateSpeed and frame time. Each MissionDone call counts one finished task, and the
 * third completes the level. Blinking triggers a screen blink and, 1.5 s later, points the camera
 * at part2 and shows a briefing.
 */
using com.ootii.Cameras;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Cameras;


public class PumpFiller : MonoBehaviour
{
    public float rotateSpeed = 10;
    public GameObject controls;
    public GameObject controlsParent;
    public GameObject basePart;
    public GameObject part6;
    public GameObject part5;
    public GameObject part4;
    public GameObject part3;
    public GameObject part2;
    public GameObject fillingParticles;
    bool moveLeft;
    bool moveRight;

    public GameObject interActCollider;

    void Start()
    {
        controlsParent.SetActive(true);
    }

    void Blinking()
    {
        FindObjectOfType<GameManager>().BlinkingScreen();
        Invoke("ForLevel9", 1.5f);
    }

    void ForLevel9()
    {
        controlsParent.SetActive(true);
        FindObjectOfType<CameraController>().Anchor = part2.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
        FindObjectOfType<MissionAI>().ShowBriefening();
    }

    void Update()
    {
        // Right takes priority: if both buttons are held, only the right rotation is applied.
        if (moveRight)
        {
            basePart.transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
        }
        else if (moveLeft)
            basePart.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
    }

    public void StartFilling(GameObject button)
    {
        button.SetActive(false);
        part6.transform.DOLocalRotate(new Vector3(0, 0, -54), 5f).OnComplete(() =>
        {
            part5.transform.DOLocalRotate(new Vector3(0, 0, -121.273f), 5f).OnComplete(() =>
            {
                print("Start Now");
                controls.SetActive(true);
                fillingParticles.SetActive(true);
                interActCollider.GetComponent<BoxCollider>().enabled = true;
            });
        });
    }

    int count;

    public void MissionDone()
    {
        count++;
        if (count >= 3)
        {
            FindObjectOfType<GameManager>().LevelComplete();
        }
    }

    public void DownPointerLeft()
    {
        moveLeft = true;
    }

    public void UpPointerLeft()
    {
        moveLeft = false;
    }

    public void DownPointerRight()
    {
        moveRight = true;
    }

    public void UpPointerRight()
    {
        moveRight = false;
    }
}
