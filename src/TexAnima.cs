/*
 * Shows one random tile of a 3x3 texture atlas, then fades it out over ten seconds and returns the
 * object to ObjectBuffer.
 */
using UnityEngine;

public class TexAnima : MonoBehaviour 
{
	private int _currentIndex;
	private float a;

	void Start () 
	{
		_currentIndex = Random.Range(0,9);
		Vector2 scale = new Vector2(0.33f,0.33f);	//一行三张，缩放比例为三分之一
		int _x = _currentIndex%3;	//横向第几张
		int _y = _currentIndex/3;	//纵向第几张
		// Rows count from the top, so index 4 gives _x 1, _y 1 and offset (0.33, 0.34).
		Vector2 uvOffset = new Vector2(_x*scale.x,1-scale.y-_y*scale.y);
		this.renderer.material.SetTextureOffset("_MainTex", uvOffset);
		this.renderer.material.SetTextureScale("_MainTex", scale);
	}

	/// <summary>
	/// Runs on every activation, restarting the fade, while the tile chosen in Start is kept.
	/// </summary>
	void OnEnable(){
		a = 1;
	}

	void Update () 
	{
		a -= Time.deltaTime*0.1f;
		if(a<=0)
		{
			a = 0;
			DestroyThis();
		}
		this.renderer.material.color = new Color(1,1,1,a);

	}

	void DestroyThis()
	{
		ObjectBuffer.DestroyBufferObject(this.gameObject);
	}
}
