/*
 * Moves a pooled projectile each frame, either straight ahead or turning on the yaw axis toward
 * the player or the player's target. It returns the projectile to ObjectBuffer when its lifetime
 * expires, when it leaves the arena bounds, or when enemy bullets are being cleared. On trigger
 * contact, player bullets damage "Enemy" objects by message, scaled by the tank's weapon
 * percentage. Other bullets hurt the "PC" through PlayerManager after armor is taken off.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	#region
	public float damage=3;
	public float speed=20;
	public float destroyTime=0.5f;//子弹飞出距离

	public int Index=0;
	public bool isPlayer;

	public AudioClip hitTheEnemy;

	public GameObject selfDestruction;	
	public GameObject spark;
	
	private Transform _thisTransform;
	private float _destroyTime;

	public enum MoveWay{
		line,            //  直线
		lookAtPlayer,    //  从视觉方向冲一般
		lookAtEnemy,     //  Intelligence    
	}

	public MoveWay way=MoveWay.line;
	
	private MeshRenderer myRender;
	
	private float _currentDamage;
#endregion
	// Use this for initialization
	void Start ()
	{
		_thisTransform=transform;
		myRender=_thisTransform.GetComponentInChildren<MeshRenderer> ();
		
		// Picks one cell of a 4-column, 8-row sprite sheet by Index; e.g. Index 5 gives x=1, y=1
		// and offset (0.25, 1-0.125-0.125=0.75), the second cell of the second row from the top.
		Vector2 tiling=new Vector2 (0.25f,0.125f);
		
		int x=Index%4;
		int y=Index/4;
		Vector2 offset=new Vector2 (x*tiling.x,1-tiling.y-y*tiling.y);
		
		
		myRender.material.SetTextureOffset("_MainTex",offset);
		myRender.material.SetTextureScale("_MainTex",tiling);
	}

	/// <summary>
	/// Runs on every activation, including reuse from the pool, so the lifetime counts from when
	/// the bullet was enabled rather than from Start.
	/// </summary>
	void OnEnable(){
		_destroyTime=Time.time+destroyTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Comes before the game-state check, so enemy bullets are cleared while
		// NPCManager.destroyNPCBullet is set even if the game is not running.
		if (!isPlayer&&NPCManager.destroyNPCBullet) {
			if (selfDestruction!=null) {
				Instantiate(selfDestruction,_thisTransform.position,_thisTransform.rotation);
			}
			ObjectBuffer.DestroyBufferObject(gameObject);
			return;
		}

		if(UIManager.gameState!=UIManager.GameState.run){
			return;
		}
		
		if (way == MoveWay.line) {
			_thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else if(way==MoveWay.lookAtPlayer){
			if (PlayerManager.playerTransform!=null) {
				Quaternion look=Quaternion.LookRotation(PlayerManager.playerTransform.position-_thisTransform.position);
				// Slerp at 2*deltaTime turns the bullet gradually, and only the yaw of the look
				// rotation is kept so the bullet stays level.
				_thisTransform.rotation=Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,look.eulerAngles.y,0),2*Time.deltaTime);
			}
			_thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else if (way==MoveWay.lookAtEnemy) {
			if (PlayerManager.instance.playerTarget!=null) {
				Quaternion look=Quaternion.LookRotation(PlayerManager.instance.playerTarget.position-_thisTransform.position);
				_thisTransform.rotation=Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,look.eulerAngles.y,0),2*Time.deltaTime);
			}
			_thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
		}

		
		Vector3 currentPosition=_thisTransform.position;
		// Removes the bullet after destroyTime seconds or once it is outside x in [-130,130] or z
		// in [-100,90].
		if (Time.time>_destroyTime
			||currentPosition.x>130f||currentPosition.x<-130f
			||currentPosition.z>90f||currentPosition.z<-100f) {
			if (selfDestruction!=null) {
				Instantiate(selfDestruction,_thisTransform.position,_thisTransform.rotation);
			}
			ObjectBuffer.DestroyBufferObject(gameObject);
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (isPlayer) {
			if (other.tag=="Enemy") {
				
				UIManager.PlayMusic(hitTheEnemy);
				if (spark!=null) {
					Instantiate(spark,_thisTransform.position,_thisTransform.rotation);
				}

				// While the fire-power prop count is positive, entry 10 of weaponsPercentage
				// replaces the current weapon level's entry; e.g. damage 3 with percentage 0.5
				// gives 4.5.
				if (UIManager.firePowerProp>0) {//使用火力提升道具
					_currentDamage=damage+damage*PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsPercentage[10];
				}else {
					_currentDamage=damage+damage*PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsPercentage[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel];
					
				}
				// Overrides both results above with a flat 10 on the first wave outside endless
				// mode.
				if (NPCManager.currentWaveNum==1&&!UIManager.EndlessMode) {
					_currentDamage=10;//新手保护，第一波固定伤害
				}
				
				other.gameObject.SendMessage("ApplyPlayDamage",_currentDamage,SendMessageOptions.DontRequireReceiver);
				ObjectBuffer.DestroyBufferObject(gameObject);
			}
		}
		else if (other.tag=="PC") {
			ObjectBuffer.DestroyBufferObject(gameObject);

			if (spark!=null) {
				Instantiate(spark,_thisTransform.position,_thisTransform.rotation);
			}
			// Damage grows by 0.15 per wave, the armor percentage for the current ArmorLevel
			// removes a fraction, and 75% of the rest is applied; e.g. damage 3 at wave 4 gives
			// 3.6, with armor 0.25 gives 2.7, and the player takes 2.025.
			_currentDamage=(damage+(NPCManager.currentWaveNum*0.15f));
			_currentDamage-=_currentDamage*PlayerManager.playerAttribute[PlayerManager.currentTank].armorPercentage[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel];
			PlayerManager.ApplyNPCDamage(_currentDamage*0.75f);
		}
	}

}
