/*
 * Moves a sequence of objects one at a time from their parents to matching target transforms with
 * DOTween. Each move starts when the previous one completes, using the shared count index, and on
 * level 8 finishing the last object completes the level. A coroutine waits 2.5 s, then sets the
 * free-look camera angle by level, updates the mission text, may reattach the crane on level 12,
 * and activates only the placing parent whose index equals placing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlacingObjects : MonoBehaviour
{
    public GameObject[] placingParents;
    public GameObject[] placingObjects;
    public Transform[] placingObjectsPositions;

    public float animationSpeed = 1;
    public GameObject placer;

    public void PlacingNow()
    {
        // Detaching keeps the world-space tweens from being carried by the parent. count must be
        // below placingObjects.Length, and placingObjectsPositions needs at least as many entries.
        placingObjects[count].transform.parent = null;
        placingObjects[count].transform.DORotate(
            new Vector3(placingObjectsPositions[count].eulerAngles.x, placingObjectsPositions[count].eulerAngles.y,
                placingObjectsPositions[count].eulerAngles.z), animationSpeed);
        placingObjects[count].transform.DOMove(placingObjectsPositions[count].transform.position, animationSpeed)
            .OnComplete(() =>
            {
                count++;
                if (count < placingObjects.Length)
                {
                    PlacingNow();
                }
                else if (count == placingObjects.Length && Preferences.Instance.Level == 8)
                {
                    FindObjectOfType<GameManager>().LevelComplete();
                }
            });
    }

    IEnumerator WaitForAnother()
    {
        yield return new WaitForSeconds(2.5f);
        if (Preferences.Instance.Level == 10)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = 90;
        }
        else if (Preferences.Instance.Level == 12)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = -90;
        }
        else if (Preferences.Instance.Level == 13)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = 0;
        }

        FindObjectOfType<MissionAI>().txtStory.text = "Place next parts";

        if (Preferences.Instance.Level == 12 && placing == 3)
        {
            crane.transform.position = cranePosition.transform.position;
            crane.transform.rotation = cranePosition.transform.rotation;
            crane.transform.parent = cranParent.transform;
        }

        // For example, with three parents and placing 1, parent 1 is activated and parents 0 and 2
        // are deactivated.
        for (int i = 0; i < placingParents.Length; i++)
        {
            if (i == placing)
            {
                placingParents[i].SetActive(true);
            }
            else
            {
                placingParents[i].SetActive(false);
            }
        }
    }

    public int count;
    public int placing;
    public GameObject crane;
    public GameObject cranePosition;
    public GameObject cranParent;
}
