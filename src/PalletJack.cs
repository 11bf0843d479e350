/*
 * Lets a drivable pallet jack pick up a "PickAble" object on contact, carry it on its lifter and
 * stack it into the slots of the object named "Thrower". A collision parents the load to the
 * lifter, tweens it to objectPos and then raises the lifter. FixedUpdate moves the lifter between
 * its height limits, and lowering it fully drops any load still held. After four loads are
 * stacked, the screen blinks and the camera moves to the lift; touching "Water" ends the game.
 */
using UnityEngine;
using DG.Tweening;

public class PalletJack : MonoBehaviour {

	public GameManager GM;

	public GameObject lifter;
	public bool picked;
	public bool placed;
	public bool moveUp;
	public bool moveDown;
	public float moveSpeed = 1f;
	public float lifterHeightMin= -.73f;
	public float lifterHeightMax = .5f;
	public float heighForRigid = 1.4f;

	public GameObject myObject;

	public GameObject fillObject;

	/// <summary>
	/// Counts stacked loads and is also the index of the next slot child, so Thrower needs at least
	/// four children.
	/// </summary>
	int count;

	public Transform objectPos;

	public GameObject camTarget;
	public GameObject goUpButton;
	// Use this for initialization
	void Start () {
		// Only level 3 shows the fill object.
		if (Preferences.Instance.Level == 3) {
			fillObject.SetActive (true);
		}
	}
		
	void FixedUpdate () {
		if (moveUp == true) {
			if (lifter.transform.localPosition.y >= lifterHeightMax) {
				return;
			} else {
				lifter.transform.Translate (Vector3.up * Time.deltaTime * moveSpeed);
			}
		}

		if (moveDown == true) {
			if (lifter.transform.localPosition.y <= lifterHeightMin) {
				// Lowering to the minimum with a load that was never stacked drops it where it
				// stands and frees the jack for a new pickup.
				if (myObject != null) {
					if (placed == false) {
						myObject.transform.parent = null;
						myObject.tag = "Untagged";
						myObject = null;
						placed = true;

						if (picked == true) {
							picked = false;
						}
					}
				}
				return;
			} else {
				lifter.transform.Translate (Vector3.down * Time.deltaTime * moveSpeed);
			}
		}

	
	}

	public void Unload() {
		moveDown = true;
		moveUp = false;
	}

	public void OnCollisionEnter (Collision other) {
		// Checking picked stops a second load from being grabbed while one is carried.
		if (other.gameObject.tag == "PickAble" && picked == false) {
			picked = true;
			// Driving is off for the 1-second settle tween and comes back on in its callback,
			// which also starts raising the lifter.
			gameObject.GetComponent<RCC_CarControllerV3> ().canControl = false;
			myObject = other.gameObject;
			myObject.transform.parent = lifter.transform;
			// With its collider off, the carried load cannot collide with the jack again.
			myObject.GetComponent<BoxCollider> ().enabled = false;
			myObject.transform.DORotate (new Vector3 (objectPos.transform.eulerAngles.x, objectPos.transform.eulerAngles.y, objectPos.transform.eulerAngles.z), 1);
			myObject.transform.DOMove (objectPos.transform.position, 1f).OnComplete (() => {
				gameObject.GetComponent<RCC_CarControllerV3> ().canControl = true;
				moveUp = true;
				moveDown = false;
				placed = false;
			});
		}
	}
		
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Thrower") {
			if (myObject != null && picked == true && placed == false) {
				picked = false;
				placed = true;
				myObject.transform.parent = other.transform;
				myObject.GetComponent<BoxCollider> ().enabled = false;
				// The stacked load ends up turned as its slot is.
				myObject.transform.DORotate (new Vector3 (other.gameObject.transform.GetChild (count).transform.eulerAngles.x, other.gameObject.transform.GetChild (count).transform.eulerAngles.y, other.gameObject.transform.GetChild (count).transform.eulerAngles.z), 2f);
				myObject.transform.DOMove (other.gameObject.transform.GetChild (count).transform.position, 1f).OnComplete (() => {
					// The count only increases once the move tween finishes, one second after
					// delivery.
					count++;
					print ("ohhh i am doing work: count: " + count);
					if (count >= 4) {
						print ("Before GM");
						GM.BlinkingScreen ();
						// Called by string name, so renaming SwitchToLift breaks the hand-off
						// without an error.
						Invoke("SwitchToLift", 1.5f);
						print ("After GM");
					} 
				});
				// myObject is cleared straight after Unload, so the lowering branch in FixedUpdate
				// finds no load and leaves it parented to the Thrower slot.
				Unload ();
				myObject = null;
			}
		} else if (other.gameObject.name == "Water") {
			GM.GameOver ();
		}
	}

	void SwitchToLift ()
	{
		FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = camTarget.transform;
		// Takes driving away from the jack, so only the go-up button acts next.
		gameObject.GetComponent<RCC_CarControllerV3> ().canControl = false;
		goUpButton.SetActive (true);
		FindObjectOfType<MissionAI> ().txtStory.text = "Press button to go up";
		FindObjectOfType<MissionAI>().ShowBriefening();
	}
}
