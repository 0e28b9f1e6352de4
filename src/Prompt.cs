using UnityEngine;

public class Prompt : MonoBehaviour {
	public float desTime;
	float _desTime=0;

	void OnEnable () {
		_desTime=Time.time+desTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > _desTime)
			this.gameObject.active=false;
	}
}
