using UnityEngine;

public class ExcavatorControl : MonoBehaviour {
	[Header ("Basic Excavator Controlls")]
	public Transform body;
	public Transform lBow;
	public Transform arm;
	public Transform hand;

	public float minBody;
	public float maxBody;
	public float minLBow;
	public float maxLBow;
	public float minArm;
	public float maxArm;
	public float minHand;
	public float maxHand;

	public int StateBody;
	public int StateLBow;
	public int StateArm;
	public int StateHand;

	void FixedUpdate () {
		// The body turns about y, the boom, arm and bucket about z, by a fixed step per physics step.
		body.localEulerAngles += new Vector3 (0, Step (body.localEulerAngles.y, StateBody, minBody, maxBody, 0.4f), 0);
		lBow.localEulerAngles += new Vector3 (0, 0, Step (lBow.localEulerAngles.z, StateLBow, minLBow, maxLBow, 0.3f));
		arm.localEulerAngles += new Vector3 (0, 0, Step (arm.localEulerAngles.z, StateArm, minArm, maxArm, 0.3f));
		hand.localEulerAngles += new Vector3 (0, 0, Step (hand.localEulerAngles.z, StateHand, minHand, maxHand, 0.3f));
	}

	float Step (float angle, int state, float min, float max, float step) {
		// As on the mobile crane: 0..360 read as -180..180, and the limit checked before the step.
		angle = (angle > 180) ? angle - 360 : angle;
		if (state == 1 && angle < max) {
			return step;
		}
		if (state == -1 && angle > min) {
			return -step;
		}
		return 0;
	}
}
