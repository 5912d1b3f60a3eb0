/*
 * Moves the object between three lanes 8 units apart on x in response to the "a" and "d" keys. A
 * press stores a target and sets a direction flag, and later frames step toward it. On arrival the
 * lane name is updated, which stops moves past the outer lanes.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {
	private string currentPosition;
	private bool moveRight;
	private bool moveLeft;
	private Vector3 movePosition;
	/// <summary>
	/// Distance moved per frame, not scaled by time; an 8-unit lane shift takes 16 frames, and
	/// lane keys pressed before it ends are ignored.
	/// </summary>
	private float speed = 0.5f;
	void Start () {
		currentPosition = "Centre";
	}
	void Update () {
		if (Input.GetKeyDown ("d") && currentPosition != "Right" && !moveRight && !moveLeft) {
			moveRight = true;
			// The target starts from the current position, so only x changes while y and z stay
			// put.
			movePosition= transform.position;
			movePosition.x += 8.0f;
			
		}

		if (Input.GetKeyDown ("a") && currentPosition != "Left" && !moveRight && !moveLeft) {
			moveLeft = true;
			movePosition= transform.position;
			movePosition.x -= 8.0f;
			
		}
		
		
		
		if (moveRight) {
			transform.position = Vector3.MoveTowards(transform.position,movePosition,speed );

			// MoveTowards lands exactly on the target, so this check becomes true on the last
			// step.
			if (transform.position.x >= movePosition.x)
			{
				moveRight = false;
				if (currentPosition == "Centre") {
					currentPosition = "Right";
				}else if (currentPosition == "Left") {
					currentPosition = "Centre";
				} 
			}
		}
		if (moveLeft) {
			transform.position = Vector3.MoveTowards(transform.position,movePosition, speed);
			
			if (transform.position.x <= movePosition.x)
			{
				moveLeft = false;
				if (currentPosition == "Centre") {
					currentPosition = "Left";
				}else if (currentPosition == "Right") {
					currentPosition = "Centre";
				} 
			}
		}
	}
	
}
