/*
 * Once Variables.start is set, moves the camera toward a point 6 units above and 10 units behind
 * the player. While the intro flag startCamera holds, it looks at a spot 2 units above the player.
 * Two seconds after start, endStartCamera ends the intro and fixes the camera's rotation.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public GameObject player;
	/// <summary>
	/// Makes sure the end-of-intro timer is scheduled only once.
	/// </summary>
	bool invoked;

	// Use this for initialization
	void Start () {
		invoked = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Variables.start) {
			if (!invoked) {
				Invoke ("endStartCamera", 2f);
				invoked = true;
			}
			// MoveTowards steps at most 0.25 units per frame, so the speed depends on frame rate.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (player.transform.position.x, player.transform.position.y + 6f, player.transform.position.z - 10f), 0.25f);
			if (Variables.startCamera) {
				transform.LookAt (new Vector3 (player.transform.position.x, player.transform.position.y + 2f, player.transform.position.z));
			}
		} else if(Variables.startCamera){
			transform.LookAt (new Vector3(player.transform.position.x, player.transform.position.y + 2f, player.transform.position.z));
		}
		if (Variables.Lost) {
			transform.LookAt (player.transform);
		}
	}

	void endStartCamera () {
		Variables.startCamera = false;
		Variables.startAnimationEnded = true;
		Camera.main.transform.rotation = new Quaternion (0.2f, 0f, 0f, 1f);
	}
}
