/*
 * Builds a well piece by piece once this object enters an allowed trigger tagged Well. Each child
 * of that object is copied in turn by instantiating placingPrefab at this object's position and
 * tweening it to the child's position, rotation and scale. Each finished move calls
 * ConstructionMagic for the next index while this object shrinks by a share of its scale. After
 * the last child, or earlier on levels 6 and 7, the level completes 3 s later. Entering also
 * retags the trigger object, hides the Blinking object and retargets the camera.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WellConstruction : MonoBehaviour
{
    public GameObject placingPrefab;
    public GameObject level5NewCamTarget, level6NewCamTarget;
    public bool isAllow;

    [Range(0.1f, 3)] public float timeSpeed = 0.5f;
    private int total;
    private int current;

    private GameObject temp;
    private Vector3 currentPos;
    private Vector3 currentScale, orgScale;
    private Quaternion currentRot;


    public void OnTriggerEnter(Collider other)
    {
        print("Trigger entered with: " + other.gameObject.name);
        if (other.tag == "Well" && isAllow)
        {
            // Untagging stops a second entry from starting the construction again.
            other.tag = "Untagged";
            temp = other.gameObject;
            GameObject.FindGameObjectWithTag("Blinking").gameObject.SetActive(false);
            total = temp.transform.childCount;
            current = 0;
            orgScale = transform.localScale;
            ConstructionMagic(current);
            if (Preferences.Instance.Level == 5)
            {
                FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(level5NewCamTarget.transform);
            }
            else if (Preferences.Instance.Level == 6)
            {
                FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(level6NewCamTarget.transform);
            }

            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>()
                .GetComponent<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().closestDistance = 40;
        }
    }

    void ConstructionMagic(int n)
    {
        if (n >= total)
        {
            transform.GetComponent<MeshRenderer>().enabled = false;
            StartCoroutine(WaitForComplete());
            placingPrefab.SetActive(false);
            return;
        }

        // Levels 6 and 7 start the 3 s completion timer once, at step 176 and step 159, and place
        // no more children.
        if (Preferences.Instance.Level == 6)
        {
            if (n >= 176)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }
        else if (Preferences.Instance.Level == 7)
        {
            if (n >= 159)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }

        // Each step subtracts a fraction of the already reduced scale, so it shrinks
        // geometrically: with total 4 and scale 1, it goes to 0.75, then 0.5625, and never reaches
        // zero.
        orgScale -= new Vector3(orgScale.x / total, orgScale.y / total, orgScale.z / total);
        transform.DOScale(orgScale, timeSpeed);
        currentPos = temp.transform.GetChild(current).transform.position;
        currentRot = temp.transform.GetChild(current).transform.rotation;
        currentScale = temp.transform.GetChild(current).transform.localScale;

        // The copy takes the child's mesh and material and is parented to the trigger object, so
        // it is added after the original children; total was fixed on entry, so copies are never
        // visited.
        GameObject myPref = Instantiate(placingPrefab, transform.position, currentRot);
        myPref.GetComponent<MeshRenderer>().material =
            temp.transform.GetChild(current).GetComponent<MeshRenderer>().material;
        myPref.transform.SetParent(temp.transform);
        myPref.GetComponent<MeshFilter>().mesh = temp.transform.GetChild(current).GetComponent<MeshFilter>().mesh;
        myPref.transform.rotation = currentRot;
        myPref.transform.DOScaleX(currentScale.x, timeSpeed);
        myPref.transform.DOScaleY(currentScale.y, timeSpeed);
        myPref.transform.DOScaleZ(currentScale.z, timeSpeed);
        // Only the move's completion continues the chain; the scale tweens use the same duration,
        // so they end together.
        myPref.transform.DOMove(currentPos, timeSpeed).OnComplete(() =>
        {
            current++;
            ConstructionMagic(current);
        });
    }

    IEnumerator WaitForComplete()
    {
        yield return new WaitForSeconds(3f);
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
