/*
 * Virtual stick that claims a finger whose touch begins inside the GUITexture's pixel inset. It
 * follows that finger only, mapping its offset from the inset centre to -1..1 per axis, and
 * pauseContrller also clears it.
 */
using UnityEngine;

/// <summary>
/// 虚拟摇杆: 在触摸区内按下的手指决定方向(-1..1)，松开归零
/// </summary>
public class Joystick : MonoBehaviour {
	public Vector2 position;
	private GUITexture _gui;
	private int _finger = -1;

	void Start () {
		_gui = GetComponent<GUITexture>();
	}

	void Update () {
		Rect pad = _gui.pixelInset;
		foreach (Touch touch in Input.touches) {
			if (_finger == -1 && touch.phase == TouchPhase.Began && pad.Contains(touch.position)) {
				_finger = touch.fingerId;
			}
			if (touch.fingerId != _finger) continue;
			if (touch.phase == TouchPhase.Ended) {
				Release();
			} else {
				// Example: an inset 100 wide centred at x=50 maps a touch at x=100 to (100-50)/50
				// = 1, and one at x=150 clamps to 1.
				position = new Vector2(Mathf.Clamp((touch.position.x - pad.center.x) / (pad.width / 2), -1, 1),
					Mathf.Clamp((touch.position.y - pad.center.y) / (pad.height / 2), -1, 1));
			}
		}
	}

	private void Release () {
		_finger = -1;
		position = Vector2.zero;
	}

	public void pauseContrller () {
		Release();
		enabled = false;
	}

	public void resumeController () {
		enabled = true;
	}
}
