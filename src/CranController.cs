using UnityEngine;

public class CranController : MonoBehaviour {
	[Header ("Basic Tower Crane Controlls")]
	public Transform rotatPart;
	public Transform trolley;

	public float minScroll;
	public float maxScroll;

	public int StateRotatPart;
	public int StateScroll;

	void FixedUpdate () {
		// The top turns freely about y by a fixed 0.4 degrees per physics step.
		rotatPart.localEulerAngles += new Vector3 (0, 0.4f * StateRotatPart, 0);

		// The trolley runs along the jib (local x) between minScroll and maxScroll.
		float x = trolley.localPosition.x;
		if ((StateScroll == 1 && x < maxScroll) || (StateScroll == -1 && x > minScroll)) {
			trolley.Translate (Vector3.right * StateScroll * Time.deltaTime);
		}
	}
}
