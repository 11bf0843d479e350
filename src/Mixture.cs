/*
 * Runs a concrete mixer truck through level-specific hand-offs to other machines. On level 2,
 * driving into a "Destination" trigger slows the body, and after a screen blink ParkMixture snaps
 * the truck into place and pulses the unload button. UnloadMixture then runs the filling particles
 * and lowers the concrete, after which SwitchToMobileCran passes control to the mobile tower
 * crane. The three public coroutines each wait, then move machines and swap control panels and
 * camera targets; they only run when other code starts them with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;

public class Mixture : MonoBehaviour {

	public GameObject rotatePart;
	public GameObject btnUnlod;
	public GameObject fillingParticles;
	public GameObject controls;
	public GameObject thrower;
	public GameObject fillingConcrete;

	[Header("Mixture Controlls")]
	public float speed = 10;
	bool moveRight = true;

	[Header("Switch to Mobile Crane")]
	public GameObject mobileCrane;
	public GameObject pillarPosition;
	public Transform newPosition;

	[Header("Switch to pump")]
	public GameObject pump;
	public GameObject level7NewPosition;
	public GameObject pumpFillingObject;
	public GameObject camFollwPart;
	public GameObject pumpControls;

	[Header("Switch to ForkLifter")]
	public GameObject forkLifter;
	public GameObject forkLifterContrls;
	public GameObject forLifterPosition;
	public GameObject mixtureControls;
	public GameObject loader;
	public GameObject loaderPosition;
	public GameObject activForForklifter;

	[Header("Switch to Crane")]
	public GameObject crane;
	public GameObject craneFreak;
	public GameObject cranControls;
	public GameObject cranPosition;
	public GameObject placer;
	public GameObject activeObjects;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Spins the drum at 50 degrees per second about its own x axis, independent of frame rate.
		rotatePart.transform.Rotate (Vector3.right * 50f * Time.deltaTime);
		
	}

	public void UnloadMixture ()
	{
		btnUnlod.SetActive (false);
		fillingParticles.SetActive (true);
		// Only level 2 fills the area; on other levels the particles start but nothing further
		// happens here.
		if (Preferences.Instance.Level == 2) {
			// Tweens the concrete's local y to -327.55 over 20 seconds; the callback runs once,
			// when the tween completes.
			fillingConcrete.transform.DOLocalMoveY (-327.55f, 20f).OnComplete (() => {
				FindObjectOfType<GameManager>().BlinkingScreen();
				// Invoke looks the method up by its string name, so renaming SwitchToMobileCran
				// silently stops the hand-off.
				Invoke("SwitchToMobileCran", 1.5f);
			});
		} 
	}

	void SwitchToMobileCran ()
	{
		fillingParticles.SetActive (false);
		// Points the camera at the crane hook before the crane's controls are enabled.
		FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = FindObjectOfType<Hook> ().gameObject.transform;
		FindObjectOfType<MissionAI> ().txtStory.text = "Pick pillar and place on the position";
		FindObjectOfType<MissionAI> ().ShowBriefening ();
		FindObjectOfType<MobileTowerCrane> ().operatingControls.SetActive (true);
		controls.SetActive (false);
		pillarPosition.SetActive (true);
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Destination") {
			// Removing the marker keeps this trigger from firing again for the same destination.
			Destroy (other.gameObject);
			// A drag of 200 all but stops the truck's rigidbody on arrival.
			gameObject.GetComponent<Rigidbody> ().drag = 200f;
			if (Preferences.Instance.Level == 2) {
				FindObjectOfType<GameManager>().BlinkingScreen();
				Invoke("ParkMixture", 1.5f);
			}
		}
	}

	void ParkMixture ()
	{
		controls.SetActive (true);
		BlinkingButton ();
		// Teleports the truck to newPosition so the chute lines up with the fill area, whatever
		// the parking quality.
		gameObject.transform.position = newPosition.transform.position;
		gameObject.transform.rotation = newPosition.transform.rotation;
		FindObjectOfType<MissionAI> ().txtStory.text = "Press button to fill area";
		FindObjectOfType<MissionAI> ().ShowBriefening ();
		FindObjectOfType<MissionAI> ().driveControls.SetActive (false);
		FindObjectOfType<com.ootii.Cameras.CameraController> ().Anchor = fillingParticles.transform;
	}

	void BlinkingButton ()
	{
		// Shrinks to 0.9 over half a second, grows back to 1 over half a second, then calls itself
		// again. The pulse repeats every second, and nothing in this class stops it.
		btnUnlod.transform.DOScale (.9f, .5f).OnComplete (() => {
			btnUnlod.transform.DOScale(1f, .5f).OnComplete(() => {
				BlinkingButton();
			});
		});
	}

	public IEnumerator SwitchToPump ()
	{
		// The waits here add up to 8 seconds: 1.5 before moving, 5 of filling and 1.5 after the
		// blink.
		yield return new WaitForSeconds (1.5f);
		transform.position = level7NewPosition.transform.position;
		transform.rotation = level7NewPosition.transform.rotation;
		FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = pumpFillingObject.transform;
		fillingParticles.SetActive (true);
		yield return new WaitForSeconds (5f);
		FindObjectOfType<GameManager> ().BlinkingScreen ();
		yield return new WaitForSeconds (1.5f);
		pumpControls.SetActive (true);
		FindObjectOfType<com.ootii.Cameras.CameraController> ().Anchor = camFollwPart.transform;
		FindObjectOfType<MissionAI> ().txtStory.text = "Press button to operate filling machinary";
		FindObjectOfType<MissionAI> ().ShowBriefening ();
	}

	public IEnumerator SwitchToForkLifter ()
	{
		yield return new WaitForSeconds (2.5f);
		// Control passes to the fork lifter and is taken from the mixer in the same step, so
		// exactly one vehicle responds to input.
		forkLifter.GetComponent<RCC_CarControllerV3> ().canControl = true;
		gameObject.GetComponent<RCC_CarControllerV3> ().canControl = false;
		forkLifterContrls.SetActive (true);
		mixtureControls.SetActive (false);
		activForForklifter.SetActive (true);
		loader.transform.position = loaderPosition.transform.position;
		loader.transform.rotation = loaderPosition.transform.rotation;
		forkLifter.transform.position = forLifterPosition.transform.position;
		forkLifter.transform.rotation = forLifterPosition.transform.rotation;

		// Relies on hierarchy order: child 0 of each vehicle must be the object meant to be
		// toggled on the swap.
		forkLifter.transform.GetChild (0).gameObject.SetActive (true);
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<FreeLookCam>().SetTarget(forkLifter.transform);
	}

	public IEnumerator SwitchToCrane ()
	{
		yield return new WaitForSeconds (2.5f);
		crane.transform.position = cranPosition.transform.position;
		crane.transform.rotation = cranPosition.transform.rotation;
		mixtureControls.SetActive (false);
		craneFreak.SetActive (true);
		cranControls.SetActive (true);
		placer.SetActive (true);
		activeObjects.SetActive (true);
		// Resets the free-look camera's yaw and keeps it at least 30 units out when avoiding walls
		// while the crane is framed.
		FindObjectOfType<FreeLookCam> ().m_LookAngle = 0f;
		FindObjectOfType<FreeLookCam> ().GetComponent <ProtectCameraFromWallClip> ().closestDistance = 30f;
		// Deactivating the mixer stops this coroutine, so this must stay the last step.
		gameObject.SetActive (false);
	}
}
