/*
 * While the game runs and fireRender is enabled, randomizes a muzzle flash each frame: scale
 * between 0.5 and 1.5, and rotation between 0 and 90 degrees about z or x. With tankType 1, it
 * first turns to face the main camera.
 */
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour
{
	public int tankType;
	public Renderer fireRender;
	private Transform _thisTransform;
	public string rotationAxis = "z";
	void Start ()
	{
		_thisTransform=transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(UIManager.gameState!=UIManager.GameState.run||!fireRender.enabled)
			return;

		if (tankType==1) {
			_thisTransform.LookAt(Camera.mainCamera.transform);
		}

		_thisTransform.localScale=Vector3.one*Random.Range(0.5f,1.5f);
		if (rotationAxis == "z") {
			_thisTransform.localEulerAngles=new Vector3(_thisTransform.localEulerAngles.x,_thisTransform.localEulerAngles.y,Random.Range(0f,90f));
		}else if(rotationAxis == "x"){
			_thisTransform.localEulerAngles=new Vector3(Random.Range(0f,90f),_thisTransform.localEulerAngles.y,_thisTransform.localEulerAngles.z);
		}
	}
}
