using UnityEngine;

public class InspectorExtensionExample : MonoBehaviour {
	public Rect rect;
	public Texture texture;
	public float speed = 2.0f;

	// Use this for initialization
	void Start () {
		// Logs the Inspector value, not the 2.0 default, when one is set.
		Debug.Log("speed = " + speed);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
