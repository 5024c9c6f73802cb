using UnityEngine;

/// <summary>
/// Spins the object around Z at speed degrees per second, frame-rate independent; 120 gives one
/// turn every 3 s.
/// </summary>
public class ClockHome : MonoBehaviour {
	
	// Update is called once per frame
	public float speed = 120f;
	void Update () {
		gameObject.transform.Rotate (new Vector3 (0, 0, speed) * Time.deltaTime);
	}
}
