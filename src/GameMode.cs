/*
 * Handles the mode-select buttons. The clicked object's name picks Normal (gameModeVal 1) or
 * Survive (gameModeVal 2), ticks the matching option sprite and toggles the panel's position
 * tween.
 */
using UnityEngine;

public class GameMode : MonoBehaviour {
	public UISprite[] modeOption;
	public TweenPosition modeTP;
	
	void SelectGameMode (GameObject obj) {
		if (obj.name == "Normal") {
			modeOption[0].enabled=true;
			modeOption[1].enabled=false;
			UIManager.gameModeVal=1;
		} else if (obj.name == "Survive") {
			modeOption[0].enabled=false;
			modeOption[1].enabled=true;
			UIManager.gameModeVal=2;
		}
		modeTP.Toggle();
		modeTP.enabled=true;
	}
}
