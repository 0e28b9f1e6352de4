/*
 * Places a UI effect according to its type string. "boss" stays at a fixed spot. "warn" and
 * "lastStack" destroy themselves after two seconds, and "warn" also blinks. An empty type tracks a
 * world point on screen. Updates pause unless the game is running, and the effect is destroyed on
 * game over.
 */
using UnityEngine;

public class SpecialEffect : MonoBehaviour
{
	public Vector3 createPos;
	public UISprite warnSprite;
	private Vector3 screenPos;
	public string type;
	private Transform _thisTransform;
	private float time;

	void Start ()
	{
		_thisTransform = transform;
		if(type == "boss"){
			_thisTransform.localPosition = new Vector3 (0,106,0);
		}else if(type == "warn"){
			Invoke("DestroyThis",2f);
			_thisTransform.localPosition = new Vector3 (0,-69,0);
		}else if(type == "lastStack"){
			Invoke("DestroyThis",2f);
			_thisTransform.localPosition = new Vector3 (0,-69,0);
		}
	}
	
	void Update () 
	{
		if(UIManager.gameState!=UIManager.GameState.run){
			if(UIManager.gameState==UIManager.GameState.over){
				DestroyThis();
			}
			return;
		}
		if(type=="warn"){
			time += Time.deltaTime*10;
			// Time.time modulo 0.2 splits every 0.2 s into halves, so frame 02 and frame 01 each
			// show for 0.1 s, five blinks a second.
			if(Time.time%0.2f>0.1f){
				if(UIManager.currentLang == "Chinese"){
					warnSprite.spriteName = "UI_TextEffect_Warning_CN02";
				}else{
					warnSprite.spriteName = "UI_TextEffect_Warning_EN02";
				}
			}else{
				if(UIManager.currentLang == "Chinese"){
					warnSprite.spriteName = "UI_TextEffect_Warning_CN01";
				}else{
					warnSprite.spriteName = "UI_TextEffect_Warning_EN01";
				}
			}
		}else if(type==""){
			screenPos = Camera.main.WorldToScreenPoint (createPos);
			// Converts bottom-left screen pixels to centre-relative coordinates; on a 1920x1080
			// screen, point (960,540) maps to (0,0).
			_thisTransform.localPosition = new Vector3(screenPos.x-Screen.width/2,screenPos.y-Screen.height/2,0);
		}
	}

	void DestroyThis(){
		Destroy(gameObject);
	}
}
