/*
 * Turns two on-screen joysticks into world directions for a MovementMotor and keeps the main
 * camera following the tank. Awake caches the main camera, records the camera-to-tank offset and
 * creates the joystick objects. Start then sizes the pads for the screen and takes camera-relative
 * axes, so it relies on Awake having created them. While the game is running, each FixedUpdate
 * maps the left stick to movement and facing and the right stick to the turret. It then pins the
 * tank's height and damps the camera toward a clamped follow point.
 */
using UnityEngine;

public class TankMoveController : MonoBehaviour {

	public MovementMotor motor;

	// GUI Stuff
	public GameObject joystickPrefabl;//Joystick on the left of Display Screen, use for move player character.
	public GameObject joystickPrefabr;//Joystick on the right of Display Screen, use for turn turret to shoot.
	public GameObject joystickbgPrefabl;
	public GameObject joystickbgPrefabr;
	// Cursor Control
	public GameObject cursorPrefab;
	public float cursorPlaneHeight = 0.0f;//the height of character move sphere.
	public float cursorFacingCamera = 0.0f;
	public float cursorSmallerWithDistance;
	public float cursorSmallerWhenClose = 1f;
	// Camera Control
	public float cameraSmoothing = 0.01f;
	public float cameraPreview = 2f;
	private Camera mainCamera;
	private Transform mainCameraTransform;
	public Transform character;
	private Vector3 initOffsetToPlayer;
	private Vector3 cameraVelocity = Vector3.zero;
	private Vector3 cameraOffset = Vector3.zero;
	// Cursor Control
	public Transform cursorObject = null;
	
	private Vector3 cursorScreenPosition;
	private Plane playerMovementPlane;
	
	private Joystick joystickLeft;
	private GameObject joystickLeftGO;
	private GameObject joystickLeftBG;
	
	private Joystick joystickRight;
	private GameObject joystickRightGO;
	private GameObject joystickRightBG;
	
	// Movement Relative to Camera
	private Quaternion screenMovementSpace;
	private Vector3 screenMovementForward;
	private Vector3 screenMovementRight;
	/// <summary>
	/// Holds the most recently awakened controller.
	/// </summary>
	public static TankMoveController instance;

	void  Awake ()
	{
			instance= this;
			
			motor.movementDirection = Vector2.zero;
			motor.facingDirection = Vector2.zero;
			
			// Cache the transform, don't need to call gameObject.GetComponent(Transform), etc all the time
			mainCamera = Camera.main;
			mainCameraTransform = mainCamera.transform;
			
			if (!character)
				character = transform;
			
			// Taken once, before any movement; FixedUpdate adds it to the clamped follow point so
			// the camera keeps this starting placement.
			initOffsetToPlayer = mainCameraTransform.position - character.position;
				
				// Instantiate joystick and set it up within the viewport
				
				if (joystickPrefabl) {
					joystickLeftGO = Instantiate(joystickPrefabl) as GameObject;
					joystickLeftGO.name = "Joystick Left";
					joystickLeft = joystickLeftGO.GetComponent<Joystick>();
					joystickLeftBG=Instantiate(joystickbgPrefabl) as GameObject;
					joystickRightGO = Instantiate(joystickPrefabr) as GameObject;
					joystickRightGO.name = "Joystick Right";
					joystickRight = joystickRightGO.GetComponent<Joystick>();
					joystickRightBG=Instantiate(joystickbgPrefabr) as GameObject;
				}
			
			// Set up offsets
			cameraOffset = mainCameraTransform.position - character.position;
			cursorScreenPosition = new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0.0f);
			// Plane through the character, raised by cursorPlaneHeight along its up axis, fixed at
			// Awake.
			playerMovementPlane = new Plane(character.up, character.position + character.up * cursorPlaneHeight);
				
		}

	void  Start (){
		GUITexture joystickLeftTouchPad = joystickLeftGO.GetComponent<GUITexture>();
		GUITexture joystickLeftPad=joystickLeftBG.GetComponent<GUITexture>();
		GUITexture joystickRightTouchPad = joystickRightGO.GetComponent<GUITexture>();
		GUITexture joystickRightPad=joystickRightBG.GetComponent<GUITexture>();
		// Each background pad sits 15 pixels outside its touch pad on every side. For example, at
		// width 480 the right pad spans x 367 to 437 and its background spans x 352 to 452.
		if (Screen.width <= 480)
		{
			//set the touchpad positions
			joystickRightTouchPad.pixelInset = new Rect( Screen.width - 63 - 50, 55, 70, 70);
			joystickRightPad.pixelInset = new Rect( Screen.width - 48 - 80, 40, 100, 100);
			joystickLeftTouchPad.pixelInset = new Rect(63, 55, 70, 70);
			joystickLeftPad.pixelInset = new Rect(48, 40, 100, 100);
		}
		if (Screen.width > 480)
		{
			//set the touchpad positions
			joystickRightTouchPad.pixelInset = new Rect(Screen.width - 72 - 100,  44, 120, 120);
			joystickRightPad.pixelInset = new Rect(Screen.width - 57 - 130,  29, 150, 150);
			joystickLeftTouchPad.pixelInset = new Rect(72, 44, 120, 120);
			joystickLeftPad.pixelInset = new Rect(57, 29, 150, 150);
		}
		
		// Movement
		
		screenMovementSpace = Quaternion.Euler(0.0f, mainCameraTransform.eulerAngles.y, 0.0f);
		screenMovementForward=screenMovementSpace * Vector3.forward;
		screenMovementRight= screenMovementSpace * Vector3.right;
	}
	void  OnDisable (){
		if (joystickLeft)
			joystickLeft.enabled = false;
		if (joystickRight)
			joystickRight.enabled = false;
	}
	void  OnEnable (){
		if (joystickLeft)
			joystickLeft.enabled = true;
		if (joystickRight)
			joystickRight.enabled = true;
	}
	/// <summary>
	/// Delegates to both Joystick components, so it needs Awake to have created them.
	/// </summary>
	public void pauseController ()
	{
		joystickLeft.pauseContrller();
		joystickRight.pauseContrller();
	}
	public void resumeController ()
	{
		joystickLeft.resumeController();
		joystickRight.resumeController();
	}
	void  FixedUpdate (){
		// Outside the run state nothing is written, so the motor keeps its last directions.
		if(UIManager.gameState!=UIManager.GameState.run)
			return;
		// With camera yaw 90, screenMovementRight is (0,0,-1), so a stick at (1,0) gives movement
		// (0,0,-1).
		motor.movementDirection = joystickLeft.position.x * screenMovementRight + joystickLeft.position.y * screenMovementForward;
		
		// Facing is copied before normalizing, so it keeps the raw stick length, which also scales
		// the camera preview.
		motor.facingDirection = motor.movementDirection;
		// Only vectors longer than 1 are shortened: a stick at (1,1) becomes about (0.707,0.707)
		// along the two axes.
		if(motor.movementDirection.sqrMagnitude > 1)
				motor.movementDirection.Normalize();
		
		// Left unnormalized; zero whenever the right stick is centered.
		motor.turretDirection = joystickRight.position.x * screenMovementRight + joystickRight.position.y * screenMovementForward;
		
		character.position = new Vector3(character.position.x, 0.5f, character.position.z);
		Vector3 camera_pos=character.position;
		//limits the bounds of the camera
		if (camera_pos.z>38f)
			camera_pos=new Vector3(camera_pos.x,camera_pos.y,38f);
		if (camera_pos.z<-60f)
			camera_pos=new Vector3(camera_pos.x,camera_pos.y,-60f);
		if (camera_pos.x>77f)
			camera_pos=new Vector3(77f,camera_pos.y,camera_pos.z);
		if (camera_pos.x<-77f)
			camera_pos=new Vector3(-77f,camera_pos.y,camera_pos.z);
		
		// Leads the camera ahead of the tank by facingDirection times cameraPreview, which is 2
		// units for a unit stick by default.
		Vector3 cameraTarget=camera_pos + initOffsetToPlayer + motor.facingDirection*cameraPreview;
		// cameraSmoothing is the approximate time to reach the target, so the default 0.01 almost
		// snaps.
		mainCameraTransform.position = Vector3.SmoothDamp(mainCameraTransform.position,cameraTarget,ref cameraVelocity,cameraSmoothing);
		
		cameraOffset = mainCameraTransform.position - character.position;
}

	public static Vector3 PlaneRayIntersection (Plane plane , Ray ray )
	{
		float dist;
		// The hit flag from Raycast is not checked; the point is taken at whatever distance it
		// writes out.
		plane.Raycast (ray, out dist);
		return ray.GetPoint (dist);
	}
	
	public static Vector3 ScreenPointToWorldPointOnPlane (Vector3 screenPoint , Plane plane , Camera camera )
	{
		// Set up a ray corresponding to the screen position
		Ray ray = camera.ScreenPointToRay (screenPoint);		
		
		// Find out where the ray intersects with the plane
		return PlaneRayIntersection (plane, ray);
	}
	
	private void HandleCursorAlignment ( Vector3 cursorWorldPosition ){
		if (!cursorObject)
			return;
		
		// HANDLE CURSOR POSITION
		cursorObject.position = cursorWorldPosition;
		
		// The system cursor shows only while the mouse is outside the screen rectangle.
		Screen.showCursor=(Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height);
			
		// Rotate cursor to face camera, but dont mess up the up vector
		Quaternion initialRotation = cursorObject.rotation;
		// Starts from the facing direction when there is one, otherwise from the cursor's current
		// rotation.
		if(motor.facingDirection != Vector3.zero)
			initialRotation = Quaternion.LookRotation(motor.facingDirection);
		// Screen-space vector from the point above the tank to the mouse; z is zeroed so the
		// rotation stays in the screen plane.
		Vector3 cylindricalFacing = Input.mousePosition - mainCamera.WorldToScreenPoint(transform.position+character.up*cursorPlaneHeight); 
		cylindricalFacing.z = 0.0f; 

		Quaternion finalRotation = mainCameraTransform.rotation * Quaternion.LookRotation(cylindricalFacing, -Vector3.forward);
		// cursorFacingCamera 0 keeps the facing rotation, and 1 fully aligns the cursor with the
		// camera.
		cursorObject.rotation= Quaternion.Slerp (initialRotation,finalRotation, cursorFacingCamera);
		
		// Calculate cursor world size
		float worldSize = 0.1f * Vector3.Dot (cursorWorldPosition - mainCameraTransform.position, mainCameraTransform.forward);
		
		// Facing length 0.5 or less gives 0.7 and length 4 or more gives 1.0; a length of 2.25
		// gives 0.85.
		float sizeModification = Mathf.Lerp (0.7f, 1.0f, Mathf.InverseLerp(0.5f, 4.0f, motor.facingDirection.magnitude));

		// cursorSmallerWithDistance 0 uses worldSize, and 1 uses a fixed scale of 1.
		cursorObject.localScale = Vector3.one * Mathf.Lerp (worldSize, 1, cursorSmallerWithDistance) * sizeModification;
		
		// HANDLE CURSOR CONTROLS
		
		// Set cursor to face player?
		if (Input.GetKey(KeyCode.O))
			cursorFacingCamera += Time.deltaTime * 0.5f;
		// Held keys change each setting at 0.5 per second, clamped to 0..1.
		if (Input.GetKey(KeyCode.P))
			cursorFacingCamera -= Time.deltaTime * 0.5f;
		cursorFacingCamera = Mathf.Clamp01(cursorFacingCamera);
		
		// Set cursor smaller when further away?
		if (Input.GetKey(KeyCode.K))
			cursorSmallerWithDistance += Time.deltaTime * 0.5f;
		if (Input.GetKey(KeyCode.L))
			cursorSmallerWithDistance -= Time.deltaTime * 0.5f;
		cursorSmallerWithDistance = Mathf.Clamp01(cursorSmallerWithDistance);
	}	
		
}
