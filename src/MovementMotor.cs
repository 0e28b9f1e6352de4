/*
 * Holds plain data: Boundary is a min/max rectangle starting at zero, and MovementMotor carries
 * direction and target vectors hidden from the Inspector.
 */
using UnityEngine;

class Boundary {
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}

public class MovementMotor : MonoBehaviour {
	[HideInInspector]
	public Vector3 movementDirection;
	
	[HideInInspector]
	public Vector3 movementTarget;
	
	// The current global direction we want the character to face
	[HideInInspector]
	public Vector3 facingDirection;
	
	[HideInInspector]
	public Vector3 turretDirection;


}
