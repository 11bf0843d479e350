/*
 * Places up to three player objects at their spawn transforms when the scene starts, enables the
 * drive controls and opens the mission briefing. It also lets the briefing panel be shown and
 * hidden, and Loader uses this after changing txtStory. Each reference is optional and is skipped
 * when it is not assigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
 
 
public class MissionAI : MonoBehaviour {
    public AudioClip buttonSound;
    public AudioSource audioSource;
    public GameObject firstPlayer;
    public GameObject driver;
    public Transform firstPlayerPosition;
    public GameObject secondPlayer;
    public Transform secondPlayerPosition;
    public GameObject thirdPlayer;
    public Transform thirdPlayerPosition;
    public int taskCounter;
 
    [Header ("Story Settings")]
    public Text txtStory;
    public string levelStory;
    public GameObject missionPanel;
    public GameObject panelChild;
    public GameObject driveControls;
    /// <summary>
    /// The first player is moved before it is activated, and its car controller accepts input only
    /// when a driver is also assigned.
    /// </summary>
    void Start () {
        if (firstPlayer) {
            firstPlayer.transform.position = firstPlayerPosition.transform.position;
            firstPlayer.transform.rotation = firstPlayerPosition.transform.rotation;
            firstPlayer.SetActive (true);
            if (driver) {
                driver.SetActive (true);
                firstPlayer.GetComponent<RCC_CarControllerV3> ().canControl = true;
            }
        }
        if (secondPlayer) {
            secondPlayer.SetActive (true);
            secondPlayer.transform.position = secondPlayerPosition.transform.position;
            secondPlayer.transform.rotation = secondPlayerPosition.transform.rotation;
        }
        if (thirdPlayer) {
            thirdPlayer.SetActive (true);
            thirdPlayer.transform.position = thirdPlayerPosition.transform.position;
            thirdPlayer.transform.rotation = thirdPlayerPosition.transform.rotation;
        }
        if (driveControls) {
            driveControls.SetActive (true);
        }
        if (missionPanel) {
            ShowBriefening ();
            // The level story is written after the panel starts sliding in and replaces any text
            // it already held.
            txtStory.text = levelStory.ToString ();
        }
    }
    /// <summary>
    /// Restores normal time, then slides the panel up to local Y 1601 over 0.5 seconds and
    /// deactivates it only once the slide finishes.
    /// </summary>
    public void HideBriefening () {
        audioSource.PlayOneShot (buttonSound);
        Time.timeScale = 1;
        panelChild.transform.DOLocalMoveY (1601, 0.5f).OnComplete (() => missionPanel.SetActive (false));
    }
    /// <summary>
    /// Activates the panel first so the tween can be seen, sliding the child from wherever it sits
    /// down to local Y 0.
    /// </summary>
    public void ShowBriefening () {
        missionPanel.SetActive (true);
        panelChild.transform.DOLocalMoveY (0, 0.5f).OnComplete (() => {
        });
    }
}
