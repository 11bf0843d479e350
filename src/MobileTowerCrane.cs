/*
 * Operates a mobile tower crane. On every physics step while stop is false, the hook snaps to
 * followPoint. Four state integers set from outside then drive the body's yaw, the boom's pitch,
 * the telescoping extension and the rope length. For each state, 1 and -1 move in opposite
 * directions within limits, and any other value holds still. Start shows or hides the operating
 * controls by level, and triggers either end the game or re-enable the controls.
 */
using UnityEngine;

public class MobileTowerCrane : MonoBehaviour {
	[Header ("Basic Mobile Tower Crane Controlls")]
	public Transform body;
	public Transform lBow;

	public float minBody;
	public float maxBody;
	public float minLBow;
	public float maxLBow;

	/// <summary>
	/// 1 turns the body toward maxBody, -1 toward minBody, and any other value holds it.
	/// </summary>
	public int StateBody;
	public int StateLBow;
	/// <summary>
	/// 1 retracts the extension until part 1's local x reaches 0; -1 extends it until -0.08088288.
	/// </summary>
	public int StateExtexShrink;
	/// <summary>
	/// 1 shortens the rope toward the starting scale; -1 lengthens it up to 0.01652665.
	/// </summary>
	public int DownUpStat;

	public GameObject operatingControls;

	public GameObject extendPart1;
	public GameObject extendPart2;
	public GameObject rope;
	public GameObject hook;

	public Transform followPoint;

	public bool stop;
	[Header ("Basic Mobile Tower Crane Controlls")]
	float angle;

	//cube extending
	float yAxis = 0.005611429f;

	// Use this for initialization
	void Start () {
		// Level 2 hides the controls until the mixer hands over, and level 7 hides them too; every
		// other level shows them from the start.
		if (Preferences.Instance.Level != 2) {
			operatingControls.SetActive (true);
		}
		if (Preferences.Instance.Level == 7) {
			operatingControls.SetActive (false);
		}
	}

	void OnTriggerEnter (Collider other) {
		// Touching the object named "Destroyer" ends the game.
		if (other.gameObject.name == "Destroyer") {
			FindObjectOfType<GameManager> ().GameOver ();
		}

		if (other.gameObject.tag == "Destination") {
			Destroy(other.gameObject);
			FindObjectOfType<MissionAI> ().txtStory.text = "Pick bridge and place between the buildings on highlighted position";
			FindObjectOfType<MissionAI> ().ShowBriefening ();
			operatingControls.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (!stop) {
			
			hook.transform.position = followPoint.transform.position;
			hook.transform.rotation = followPoint.transform.rotation;
			// Keeps the rope upright, with only its turn about y.
			rope.transform.rotation = Quaternion.Euler (0f, rope.transform.eulerAngles.y, 0f);

			switch (StateBody) {
			case 1:
				angle = body.transform.localEulerAngles.y;
				// Unity reports angles as 0 to 360, so anything above 180 is mapped to a negative
				// value. For example, 350 becomes -10, which lets the signed limits minBody and
				// maxBody be compared directly.
				angle = (angle > 180) ? angle - 360 : angle;
				if (angle < maxBody) {
					// Steps are fixed per physics tick rather than scaled by time: 0.4 degrees
					// each, or 20 degrees per second at Unity's default 0.02 s step. The limit is
					// checked before stepping, so 29.9 against a maxBody of 30 goes to 30.3.
					body.localEulerAngles += new Vector3 (0, 0.4f, 0);
				}
				break;
			case -1:
				angle = body.transform.localEulerAngles.y;
				angle = (angle > 180) ? angle - 360 : angle;
				if (angle > minBody) {
					body.localEulerAngles -= new Vector3 (0, 0.4f, 0);
				}
				break;

			default:
				break;
			}

			switch (StateLBow) {
			case 1:
				angle = lBow.transform.localEulerAngles.z;
				angle = (angle > 180) ? angle - 360 : angle;
				if (angle < maxLBow) {
					lBow.localEulerAngles += new Vector3 (0, 0, 0.3f);
				}
				break;
			case -1:
				angle = lBow.transform.localEulerAngles.z;
				angle = (angle > 180) ? angle - 360 : angle;
				if (angle > minLBow) {
					lBow.localEulerAngles -= new Vector3 (0, 0, 0.3f);
				}
				break;
			default:
				break;
			}

			switch (StateExtexShrink) {
			case 1:
				// Only part 1's position is checked, and part 2 moves in step with it; both
				// translate in local space by the fixed time step.
				if (extendPart1.transform.localPosition.x < 0f) {
					extendPart1.transform.Translate (Vector3.back * Time.deltaTime);
					extendPart2.transform.Translate (Vector3.back * Time.deltaTime);
				}
				break;
			case -1:
				if (extendPart1.transform.localPosition.x > -0.08088288f) {
					extendPart2.transform.Translate (Vector3.forward * Time.deltaTime);
					extendPart1.transform.Translate (Vector3.forward * Time.deltaTime);
				}
				break;
			default:
				break;
			}

			if (DownUpStat == 1) {
				// The starting yAxis equals this floor, so the rope begins fully shortened. Going
				// from floor to ceiling takes 110 steps of 0.0001.
				if (yAxis > 0.005611429f) {
					yAxis = yAxis - 0.0001f;
					rope.transform.localScale = new Vector3 (rope.transform.localScale.x, Mathf.Abs (yAxis), rope.transform.localScale.z);
				} else {
					return;
				}
			}

			if (DownUpStat == -1) {
				if (yAxis < 0.01652665f) {
					yAxis = yAxis + 0.0001f;
					rope.transform.localScale = new Vector3 (rope.transform.localScale.x, Mathf.Abs (yAxis), rope.transform.localScale.z);
				} else {
					return;
				}
			}
		}
	}
}
