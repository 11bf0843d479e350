/*
 * Drives a loader vehicle's scripted mission steps: it tweens a sand heap up and down, tips the
 * trailer to unload, and reacts to a Destination trigger according to the current level. Unloading
 * is a chain: UnloadLoader tips the door and trailer over 3 seconds, then WaitToEmpty waits 1.5
 * seconds and returns them, and in level 4 it blinks the screen and starts SwitchToExcvator. The
 * handoff coroutines move the CameraController anchor, change which RCC_CarControllerV3 accepts
 * input, set MissionAI's story text and show its briefing, then deactivate this loader. sandYValue
 * is the target height shared by both sand methods.
 */
using System.Collections;
using System.Collections.Generic;
using com.ootii.Cameras;
using DG.Tweening;
using UnityEngine;
 
public class Loader : MonoBehaviour {
    [Header ("Controlls")]
    public GameObject trailer;
    public GameObject trailerDoor;
    public GameObject SilencerParticles;
 
    [Header ("For other Tasks")]
    public GameObject loaderSand;
    public GameObject thrower;
    public GameObject unloadParticles;
    public GameObject rods;
    public GameObject extraMaterials;
    bool moveSandTexture;
    int randomNumber;
    int objectCount;
 
    /// <summary>
    /// Running local Y target for loaderSand, starting at 0; three LoaderSandUp calls give 0.0204,
    /// and each tween moves from the current position to the new target over 2 seconds.
    /// </summary>
    float sandYValue;
    public Transform level4NewPos;
    public GameObject level4GroundSand;
    GameObject archasPosition;
 
    //Level 10
    public GameObject level10HideObjects;
    public GameObject level10ShowObjects;
 
    public GameObject animtText;
    public GameObject zalrefenCredits;
    public GameObject driveControls;
    public GameObject gameplay;
 
    [Header ("Show carrying Characters")]
    public GameObject carryingChar;
    public GameObject loaderRods;
    public GameObject weldingNow;
    public GameObject thirdPersonControls;
    public GameObject thirdPerson;
    public GameObject ottiCam;
 
    [Header ("Switch to Tower Crane")]
    public GameObject towerCraneControls;
 
    [Header ("Switch to Forklifter")]
    public GameObject forkLifter;
    public GameObject activatedObjects;
    public GameObject newPosition;
 
    [Header ("Switch to Excvator")]
    public GameObject excvator;
    public GameObject excvatorControls;
    /// <summary>
    /// Shows level-specific props once at scene start: rods only in level 6 and extra materials
    /// only in level 10, while other levels leave both as placed in the scene.
    /// </summary>
    void Start () {
        if (Preferences.Instance.Level == 6) {
            rods.SetActive (true);
        } else if (Preferences.Instance.Level == 10) {
            extraMaterials.SetActive (true);
        }
    }
    void Update () {
        if (moveSandTexture) {
            float speed = Time.time * -10;
        }
    }
    /// <summary>
    /// Each call adds a fixed 0.0068 step, so the heap rises in equal increments however many times
    /// it is called.
    /// </summary>
    public void LoaderSandUp () {
        sandYValue += 0.0068f;
        loaderSand.transform.DOLocalMoveY (sandYValue, 2f);
    }
    /// <summary>
    /// Subtracts the caller's amount from the same running target; the value is not clamped, so
    /// decrements larger than the accumulated rise move the heap below its starting height.
    /// </summary>
    public void LoaderSandDown (float decrementValue) {
        sandYValue -= decrementValue;
        loaderSand.transform.DOLocalMoveY (sandYValue, 2f);
    }
 
    public void UnloadLoader () {
        // Level 4 first snaps the loader to the dump point, then grows the ground heap and shrinks
        // the carried sand over 3 seconds while the tipping below runs alongside.
        if (Preferences.Instance.Level == 4) {
            transform.position = level4NewPos.transform.position;
            transform.rotation = level4NewPos.transform.rotation;
            level4GroundSand.SetActive (true);
            level4GroundSand.transform.DOScale (1f, 3f);
            unloadParticles.SetActive (true);
            loaderSand.transform.DOScale (0f, 3f);
        }
        trailerDoor.transform.DOLocalRotate (new Vector3 (0, -90.00001f, 113f), 3f);
 
        // SetUpdate(true) makes this tipping tween run on unscaled time, independent of
        // Time.timeScale.
        trailer.transform.DOLocalRotate (new Vector3 (-48.523f, 0f, 0f), 3f).OnComplete (() => {
            StartCoroutine (WaitToEmpty ());
        }).SetUpdate (true);
    }
    /// <summary>
    /// Holds the tipped pose for 1.5 seconds, then returns the door and trailer over 3 seconds;
    /// only level 4 moves on to the excavator handoff, once the trailer is level.
    /// </summary>
    IEnumerator WaitToEmpty () {
        yield return new WaitForSeconds (1.5f);
        if (Preferences.Instance.Level == 4) {
            loaderSand.SetActive (false);
            unloadParticles.SetActive (false);
        }
 
        trailerDoor.transform.DOLocalRotate (new Vector3 (0, -90.00001f, 0f), 3f);
 
        trailer.transform.DOLocalRotate (new Vector3 (0, 0, 0f), 3f).OnComplete (() => {
            if (Preferences.Instance.Level == 4) {
                FindObjectOfType<GameManager> ().BlinkingScreen ();
                StartCoroutine (SwitchToExcvator ());
            }
        });
    }
    IEnumerator WaitTocomplete () {
        yield return new WaitForSeconds (90f);
        FindObjectOfType<GameManager> ().LevelComplete ();
    }
    /// <summary>
    /// The Destination-tagged trigger is destroyed on first contact so it fires only once, and a
    /// drag of 200 all but stops the rigidbody; in levels other than 6 and 10 nothing else happens.
    /// </summary>
    private void OnTriggerEnter (Collider other) {
        if (other.gameObject.tag == "Destination") {
            Destroy (other.gameObject);
            gameObject.GetComponent<Rigidbody> ().drag = 200;
            if (Preferences.Instance.Level == 6) {
                FindObjectOfType<GameManager> ().BlinkingScreen ();
                // The method is invoked by its string name, so renaming ShowCarryingCharacters
                // breaks this call without a compile error.
                Invoke ("ShowCarryingCharacters", 1.5f);
            } else if (Preferences.Instance.Level == 10) {
                animtText.SetActive (true);
                driveControls.SetActive (false);
                // The text slides to local X -2937 over 10 seconds at constant speed; only after
                // that are the credits shown and the gameplay root hidden.
                animtText.transform.DOLocalMoveX (-2937, 10f).SetEase (Ease.Linear).OnComplete (() => {
                    zalrefenCredits.SetActive (true);
                    gameplay.SetActive (false);
                });
            }
        }
    }
 
    /// <summary>
    /// Swaps the loaded rods for the carrying character, points the camera at it and hides
    /// MissionAI's drive controls before the timed welding intro starts.
    /// </summary>
    void ShowCarryingCharacters () {
        loaderRods.SetActive (false);
        carryingChar.SetActive (true);
        FindObjectOfType<CameraController> ().Anchor = carryingChar.transform;
        FindObjectOfType<MissionAI> ().driveControls.SetActive (false);
        StartCoroutine (ShowWeldingNow ());
    }
    /// <summary>
    /// After 20 seconds it blinks the screen and waits 1.5 seconds for the blink, then switches to
    /// third-person welding with the progress bar and hides the carrying character.
    /// </summary>
    IEnumerator ShowWeldingNow () {
        yield return new WaitForSeconds (20);
        FindObjectOfType<GameManager> ().BlinkingScreen ();
        yield return new WaitForSeconds (1.5f);
        ottiCam.SetActive (false);
        weldingNow.SetActive (true);
        FindObjectOfType<MissionAI> ().txtStory.text = "You have to connect rods through welding on the highlighted areas";
        FindObjectOfType<MissionAI> ().ShowBriefening ();
        thirdPersonControls.SetActive (true);
        FindObjectOfType<ProgressBar> ().progressBar.SetActive (true);
        carryingChar.SetActive (false);
    }
 
    /// <summary>
    /// Swaps the level 10 object sets and enables the tower crane controls after 1.5 seconds;
    /// deactivating this object also stops its coroutines, so it stays the final step.
    /// </summary>
    IEnumerator SwitchToMobileTowerCrane () {
        yield return new WaitForSeconds (1.5f);
        level10HideObjects.SetActive (false);
        level10ShowObjects.SetActive (true);
        towerCraneControls.SetActive (true);
        FindObjectOfType<MissionAI> ().txtStory.text = "Pick gate part one by one and place on their position";
        FindObjectOfType<MissionAI> ().ShowBriefening ();
        gameObject.SetActive (false);
    }
    /// <summary>
    /// Follows the same handoff pattern after 2.5 seconds, enabling the forklift's car controller
    /// and its first child object.
    /// </summary>
    IEnumerator SwitchToForklifter () {
        print ("Switch now");
        yield return new WaitForSeconds (2.5f);
        activatedObjects.SetActive (true);
        FindObjectOfType<CameraController> ().Anchor = forkLifter.transform;
        forkLifter.GetComponent<RCC_CarControllerV3> ().canControl = true;
        forkLifter.transform.GetChild (0).gameObject.SetActive (true);
        FindObjectOfType<MissionAI> ().txtStory.text = "Unload the loader and place the salt on highlighted area in Factory";
        FindObjectOfType<MissionAI> ().ShowBriefening ();
        gameObject.SetActive (false);
    }
    /// <summary>
    /// Turns off this loader's car control before enabling the excavator's, so only one vehicle
    /// takes input, then deactivates the loader.
    /// </summary>
    IEnumerator SwitchToExcvator () {
        yield return new WaitForSeconds (2.5f);
        FindObjectOfType<CameraController> ().Anchor = excvator.transform;
        excvatorControls.SetActive (true);
        gameObject.GetComponent<RCC_CarControllerV3> ().canControl = false;
        excvator.GetComponent<RCC_CarControllerV3> ().canControl = true;
        FindObjectOfType<MissionAI> ().txtStory.text = "Load gravel into Mixture";
        FindObjectOfType<MissionAI> ().ShowBriefening ();
        gameObject.SetActive (false);
    }
}
