/*
 * Shakes the attached camera by jittering its viewport rect origin while isshakeCamera is set, and
 * resets the rect to full screen otherwise. StartShake stops itself after two seconds through a
 * coroutine. StartN2OShake and StartColliderShake keep shaking until StopShake is called.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	private float shakeTime=0f;
	private float frameTime=0;
	private Camera cam;
	private float fps = 120.0f;
	private float shakeDelta = 0.005f;
	public bool isshakeCamera=false;	
	
	private float shakeValue = 0.5f;
	
	public static CameraShake instance;
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		cam=gameObject.GetComponent<Camera>();
		shakeTime=1;
		frameTime=0.03f;
		shakeDelta = 0.005f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isshakeCamera){
			if(shakeTime>0){
				if(shakeTime<=0){
					cam.rect=new Rect(0,0,1f,1f);
					isshakeCamera=false;
					frameTime = 0.03f;
					shakeDelta = 0.005f;
				}else{
					frameTime += Time.deltaTime;
					// At most one jitter per frame, spaced at least 1/120 s apart. Each jitter
					// offsets the rect by shakeDelta times a random value in [-shakeValue,
					// shakeValue]; with shakeValue 4 that stays within ±0.02 of the screen.
					if(frameTime > (1.0 / fps) ) {
						frameTime = 0;
						cam.rect = new Rect(shakeDelta*(-shakeValue+shakeValue*2*Random.value),shakeDelta*(-shakeValue+shakeValue*2*Random.value),1f,1f);
					}
				}
			}
		}else{
			cam.rect = new Rect(0,0,1f,1f);
		}
	}
	public void StartShake(){
		shakeValue = 4f;
		isshakeCamera=true;
		StartCoroutine("shakeYield");
	}
	IEnumerator shakeYield(){
		yield return new WaitForSeconds(2.0f);
		StopShake();
	}
	public void StopShake(){
		isshakeCamera=false;
	}
	public void StartN2OShake(){
		shakeValue = 0.7f;
		isshakeCamera=true;
	}
	public void StartColliderShake(){
		shakeValue = 4f;
		isshakeCamera = true;
	}
}
