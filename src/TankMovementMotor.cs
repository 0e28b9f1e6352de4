using UnityEngine;

public class TankMovementMotor : MovementMotor {

	// Public members
	public Transform weapons;
	public Transform armors;
	public float walkingSnappyness =  50f;
	public float turningSmoothing = 0.3f;

	public static TankMovementMotor instance;
	
	void  Awake (){
		instance = this;
	}

	void  Start (){
		
	}
	public void pauseController ()
	{
		enabled=false;
	}
	public void resumeController ()
	{
		enabled=true;
	}
	
	void  FixedUpdate (){
		Vector3 movement;
		if(UIManager.speedProp>0.0f)
			movement= movementDirection*PlayerManager.playerAttribute[PlayerManager.currentTank].walkingSpeed[10];
		else
			movement= movementDirection*PlayerManager.playerAttribute[PlayerManager.currentTank].walkingSpeed[PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel];
		
		if (UIManager.gameState!=UIManager.GameState.run )
			movement=Vector3.zero;
		
		// Acceleration
		Vector3 velocity = movement - rigidbody.velocity;
		
		// If using real gravity, only change velocity on the horizontal plane so we don't mess with gravity
		if (rigidbody.useGravity)
			velocity.y = 0;
		
		rigidbody.AddForce (velocity * walkingSnappyness, ForceMode.Acceleration);
		
		
		// Setting facing direction of the tank body and hull
		Vector3 tmpFacingDirection = facingDirection;
		// If facing direction is zero, we use the movement direction
		if (tmpFacingDirection == Vector3.zero)
			tmpFacingDirection = movementDirection;
		
		if (tmpFacingDirection == Vector3.zero){
			rigidbody.angularVelocity = Vector3.zero;
		}
		else {
			UIManager.VirtKeyMove[0]=true;
			// If we are steering, smoothly interpolate towards the target rotation
			armors.rotation = Quaternion.Slerp(armors.rotation, Quaternion.LookRotation(tmpFacingDirection), Time.deltaTime * 3);
		}
		
		// Turret control
		if (turretDirection == Vector3.zero){
			PlayerManager.AutoOrientation=true;
		}
		else 
		{
			UIManager.VirtKeyMove[1]=true;
			PlayerManager.AutoOrientation=false;
			weapons.rotation = Quaternion.LookRotation (turretDirection);
		}
	}
	
	// a function to return angle between two direction vectors around an axis provided as the 3rd parameter for direction...
	private static float  AngleAroundAxis ( Vector3 dirA ,   Vector3 dirB , Vector3 axis ){
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project (dirA, axis);
		dirB = dirB - Vector3.Project (dirB, axis);
		
		// Find (positive) angle between A and B
		float angle = Vector3.Angle (dirA, dirB);
		
		// Return angle multiplied with 1 or -1
		return angle * ( (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0) ? -1 : 1);
	}
}
