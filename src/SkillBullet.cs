/*
 * Moves a pooled skill projectile forward at 100 units per second, turning to face target each
 * frame while one is set. On hitting an "Enemy" or "Ground" trigger, it returns itself to
 * ObjectBuffer and spawns Explosion.
 */
using UnityEngine;

public class SkillBullet : MonoBehaviour
{
	#region
	public GameObject Explosion;
	private Transform _thisTransform;

	public Transform target;
	#endregion

	// Use this for initialization
	void Start ()
	{
		if (_thisTransform==null) {
			_thisTransform=transform;
		}
	}
	/// <summary>
	/// Each activation from the pool resets the heading to 90 on x, pointing straight down.
	/// OnDisable clears target so a reused bullet does not chase an old one.
	/// </summary>
	void OnEnable(){
		if (_thisTransform==null) {
			_thisTransform=transform;
		}
		_thisTransform.eulerAngles=new Vector3(90,0,0);
	}

	void OnDisable(){
		target=null;
	}

	// Update is called once per frame
	void Update ()
	{
		if(UIManager.gameState!=UIManager.GameState.run)
			return;

		if(target!=null){
			_thisTransform.LookAt(target.position);
		}

		_thisTransform.Translate(Vector3.forward*100*Time.deltaTime);
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag=="Enemy") {
			ObjectBuffer.DestroyBufferObject(gameObject);
			Instantiate(Explosion,_thisTransform.position,_thisTransform.rotation);
			// Enemies receive a fixed 200 damage by message; ground hits spawn the explosion 8
			// units higher.
			other.gameObject.SendMessage("ApplyPlayDamage",200,SendMessageOptions.DontRequireReceiver);
		}
		if (other.tag=="Ground") {
			ObjectBuffer.DestroyBufferObject(gameObject);
			Instantiate(Explosion,_thisTransform.position+new Vector3(0,8,0),_thisTransform.rotation);
		}
	}
}
