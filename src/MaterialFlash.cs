/*
 * Turns the renderer's material red for 0.1 s per Flash call. Repeated calls restart the timer and
 * keep the colour saved before the first one.
 */
using UnityEngine;

/// <summary>
/// 受击闪烁
/// </summary>
public class MaterialFlash : MonoBehaviour {
	private Color _color;
	private bool _flashing;

	public void Flash () {
		if (!_flashing) {
			_color = renderer.material.color;
			_flashing = true;
		}
		renderer.material.color = Color.red;
		CancelInvoke("Restore");
		Invoke("Restore", 0.1f);
	}

	void Restore () {
		renderer.material.color = _color;
		_flashing = false;
	}
}
