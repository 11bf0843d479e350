using UnityEngine;

public class Nuts : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at 500 degrees per second about the Y axis.
		transform.Rotate (Vector3.up * 500f * Time.deltaTime);
	}
}
