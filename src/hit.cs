using UnityEngine;

public class hit : MonoBehaviour {

	public Camera Cameragame;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Left click raycasts from Cameragame; only 3D colliders can be hit.
		if (Input.GetMouseButtonDown (0)) 
		{
			Ray ray = Cameragame.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider != null) {
				}
			}
		}
	}
}
