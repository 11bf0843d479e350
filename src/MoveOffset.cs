using UnityEngine;

public class MoveOffset : MonoBehaviour {

	public Renderer rend;
	public float scrollSpeed = 0.5F;

	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Time.time keeps growing, so the offset is never reset. A speed of 0.5 moves the texture
		// one full tile every 2 seconds.
		float offset = Time.time * scrollSpeed;
		// Reading rend.material creates a separate material instance for this renderer.
		rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
	}
}
