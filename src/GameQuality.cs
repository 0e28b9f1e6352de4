/*
 * Handles the quality buttons. High stores gameQuality 0 and Low stores 1, and each shows only its
 * own option sprite before the transform tween is enabled.
 */
using UnityEngine;

public class GameQuality : MonoBehaviour {
	public UISprite[] qualityOption;
	public TweenTransform qualityTT;

	void SetQuality (GameObject obj) {
		if (obj.name == "High") {
			qualityOption[0].enabled=true;
			qualityOption[1].enabled=false;
			UIManager.gameQuality=0;
		} else if (obj.name == "Low") {
			qualityOption[0].enabled=false;
			qualityOption[1].enabled=true;
			UIManager.gameQuality=1;
		}
		qualityTT.enabled=true;
	}
}
