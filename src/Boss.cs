/*
 * Runs a boss whose health scales with the wave each time it is enabled. A 0.5-second repeating
 * check picks Shoot, Move or Fly from the distance to the player. Damage can switch a flying boss
 * into a timed LowLife state, which Update later ends. Update draws a screen-space health bar and
 * runs the current state: turning toward the player, moving, playing animations, toggling muzzle
 * flashes and firing pooled bullets on per-weapon timers. At zero health it returns itself to the
 * pool, spawns explosions and adds score.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	public bool canFly;
	public Transform []bulletPosL;
	public Transform []bulletPosR;
	public Transform []guidePosL;
	public Transform []guidePosR;
	public float maxHealth;
	public Transform explosions;
	public Animation mAnima;
	public MuzzleFlashAnimate []muzzle;
	
	/// <summary>
	/// Next allowed fire time for Shoot1, Shoot2 and Shoot3, in that order.
	/// </summary>
	float[]fireTime=new float[3];
	private int bulletIndex;
	private int guideIndex;
	private float Distance=1000;
	private float moveSpeed;
	private float _currentHealth;
	private Transform _thisTransform;
	private MaterialFlash _flash;
	/// <summary>
	/// Index 0 lets the fly animation start once per entry. Index 1 gates the attack animation in
	/// Shoot.
	/// </summary>
	private bool[] _once=new bool[3];
	
	private float preMaxBlood;
	public GameObject bloodBarPrefab;
	private Transform _bloodBar;
	
	//是否处于低血状态
	private bool isLowLife = false;
	//记录上次血低于一半时间
	private float lowlifeTime=0f;
	
	//boss 状态
	enum BossState{
		LowLife,
		Fly,
		Move,
		Shoot,
		Dead
	}
	//初始状态
	private BossState bossState;
	
	// Use this for initialization
	void Start () {
		_thisTransform = transform;
		_flash = _thisTransform.GetComponent<MaterialFlash>();
	}

	void OnEnable(){
		preMaxBlood = maxHealth;
		// Example: base 1000, wave 3, gameModeVal 1 gives (1000+240)*1 = 1240. The base is saved
		// first and restored in OnDisable, so re-enabling a pooled boss does not compound the
		// scaling.
		maxHealth = (maxHealth+NPCManager.currentWaveNum*80)*UIManager.gameModeVal;
		_currentHealth = maxHealth;		
		InvokeRepeating("DistanceAndPlayer",0,0.5f);
	}
	
	void OnDisable(){
		maxHealth = preMaxBlood;
		CancelInvoke("DistanceAndPlayer");
		if(_bloodBar != null){
			Destroy(_bloodBar.gameObject);
		}
	}
	
	void OnDestroy(){
		if(_bloodBar != null){
			Destroy(_bloodBar.gameObject);	
		}
	}
	
	private void ApplyPlayDamage(float damage){
		_currentHealth -= damage;
		_flash.Flash();
		//Boss可飞 且 未死 且 生命值小于一半 且距离上次低于一半时间2s 视为低血boss会进入低血状态
		if(canFly && _currentHealth > 0 && _currentHealth <= maxHealth*0.5f && Time.time >= lowlifeTime+2f){
			bossState = BossState.LowLife;
			isLowLife = true;
			lowlifeTime = Time.time;
			return;
		}
		if(_currentHealth <= 0){
			//添加对象缓冲池
			ObjectBuffer.DestroyBufferObject(gameObject);
			//爆炸2
			if(UIManager.gameQuality == 0){
				ObjectBuffer.InstantiateObject(12,_thisTransform.position,Quaternion.Euler(-90,0,0));
			}
			//大爆炸
			Instantiate(explosions,_thisTransform.position+new Vector3(0f,5,0),explosions.rotation);
			if(UIManager.gameQuality == 0){
				ObjectBuffer.InstantiateObject(Random.Range(28,30),_thisTransform.position,Quaternion.Euler(-90,0,0) );
			}
			
			PlayerManager.AddScore(100);
		}
	}
	
	private void ShowBloodBar()
	{
		if(_bloodBar == null)
		{
			_bloodBar = NGUITools.AddChild(UIManager.SpecialEffect,bloodBarPrefab,0f).transform;
		}
		Vector3 _bloodBarPostion = Camera.main.WorldToScreenPoint(_thisTransform.position);
		// Shifts screen pixels so the origin is the screen centre, then offsets the bar 25 left
		// and 80 up from the boss.
		_bloodBar.localPosition = new Vector3(_bloodBarPostion.x - Screen.width/2 - 25  ,_bloodBarPostion.y-Screen.height/2+80,1);
		// The bar is 50 wide at full health. For example, 620 of 1240 health gives a width of 25.
		_bloodBar.localScale = new Vector3(_currentHealth/maxHealth*50,10,1);

	}
	
	private void DistanceAndPlayer(){
		if(PlayerManager.playerTransform != null){
			Distance = Vector3.Distance(_thisTransform.position,PlayerManager.playerTransform.position);
			//如果是进入低血状态直接过滤
			if(bossState == BossState.LowLife){
				return;
			}
			// At 30 or less the state is Shoot, from 31 to 40 it is Move, and beyond 40 it is Fly.
			// The Fly branch leaves _once[0] alone, so the fly animation is not restarted while
			// the boss keeps flying.
			if(Distance <= 30){
				_once[1] = false;
				_once[0] = false;
				bossState = BossState.Shoot;
			}else if(Distance <= 40){
				_once[1] = true;
				_once[0] = false;
				bossState = BossState.Move;
			}else{
				_once[1] = true;
				
				bossState = BossState.Fly;
				
			}
		}
	}
	
	void Update () {	
		
		if(UIManager.gameState != UIManager.GameState.run || PlayerManager.playerTransform == null) return;
		
		ShowBloodBar();		

		switch(bossState){
		case BossState.LowLife:
			//进入低血状态
			if(Time.time >= lowlifeTime+5f){
				lowlifeTime = Time.time;
				if(canFly) collider.enabled = true;
				bossState = BossState.Shoot;
			}else{
				if(!mAnima.IsPlaying("fly") && !_once[0]){
					_once[0] = true;
					if(mAnima) mAnima.Play("fly");
				}
				// The collider is off in LowLife and Fly and back on in Move and Shoot, but only
				// for bosses that can fly.
				if(canFly) collider.enabled = false;	
				
				muzzle[0].fireRender.enabled = true;
				muzzle[1].fireRender.enabled = true;
				
				Shoot1();
				Shoot2();
				
				
				Quaternion look1 = Quaternion.LookRotation(PlayerManager.playerTransform.position-_thisTransform.position);
				// Turns only around the vertical axis. The turn factor is 20 here, 10 in Fly and
				// Shoot, and 4 in Move.
				_thisTransform.rotation = Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,look1.eulerAngles.y,0),Time.deltaTime*20f);
				
				_thisTransform.Translate(Vector3.forward*Time.deltaTime*10);
			}
					
			break;
		case BossState.Fly:
			if(canFly) collider.enabled = false;

			muzzle[0].fireRender.enabled = false;
			muzzle[1].fireRender.enabled=false;
			if(!mAnima.IsPlaying("fly") && !_once[0]){
					_once[0] = true;
					if(mAnima) mAnima.Play("fly");
			}	
			// Fly fires only within 100 units and moves forward at 40 units per second.
			if(Distance <= 100){
					Shoot3();
			}
			Quaternion look = Quaternion.LookRotation(PlayerManager.playerTransform.position-_thisTransform.position);
			_thisTransform.rotation = Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,look.eulerAngles.y,0),Time.deltaTime*10f);	
			_thisTransform.Translate(Vector3.forward*Time.deltaTime*40);
			break;
		case BossState.Move:
			if(canFly) collider.enabled = true;

			muzzle[0].fireRender.enabled = false;
			muzzle[1].fireRender.enabled=false;
			if(!mAnima.IsPlaying("walk") && mAnima){
				mAnima.Play("walk");
			}
			
			Shoot3();	
			Quaternion looks = Quaternion.LookRotation(PlayerManager.playerTransform.position-_thisTransform.position);
			_thisTransform.rotation = Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,looks.eulerAngles.y,0),Time.deltaTime*4f);
			_thisTransform.Translate(Vector3.forward*Time.deltaTime*10);
			break;
		case BossState.Shoot:
			if(canFly) collider.enabled = true;
			
			// _once[1] is always false here, so the boss fires while the attack animation plays
			// and restarts that animation whenever it stops.
			if(!mAnima.IsPlaying("attack") && !_once[1]){
				 	if(mAnima)mAnima.Play("attack");
			}else{
				muzzle[0].fireRender.enabled = true;
				muzzle[1].fireRender.enabled = true;
				
				Shoot1();
				Shoot2();
			}
			
			Quaternion lookss = Quaternion.LookRotation(PlayerManager.playerTransform.position-_thisTransform.position);
			_thisTransform.rotation = Quaternion.Slerp(_thisTransform.rotation,Quaternion.Euler(0,lookss.eulerAngles.y,0),Time.deltaTime*10f);
			break;	
		}

	}
	
	private void Shoot1(){	//外层
		// Fires a left/right pair every 0.2 s, cycling through the points in bulletPosL.
		// bulletPosR needs at least as many entries as bulletPosL.
		if(Time.time >= fireTime[0]){
			int val = canFly?26:36;
			fireTime[0] = Time.time+0.2f;
			ObjectBuffer.InstantiateObject(val,bulletPosL[bulletIndex].position,bulletPosL[bulletIndex].rotation);
			ObjectBuffer.InstantiateObject(val,bulletPosR[bulletIndex].position,bulletPosR[bulletIndex].rotation);
			if(bulletIndex >= bulletPosL.Length-1){
				bulletIndex = 0;
			}else{
				bulletIndex++;
			}
		}
	}
	private void Shoot2(){	//执行
		if(Time.time >= fireTime[1]){
			// The pooled object index depends on canFly.
			int val = canFly?24:37;
			fireTime[1] = Time.time+1.5f;
			// Shoot2 and Shoot3 share guideIndex, so firing either one advances the same cursor
			// through the guide points.
			ObjectBuffer.InstantiateObject(val,guidePosL[guideIndex].position,guidePosL[guideIndex].rotation);
			ObjectBuffer.InstantiateObject(val,guidePosR[guideIndex].position,guidePosR[guideIndex].rotation);
			if(guideIndex >= guidePosL.Length-1){
				guideIndex = 0;
			}else{
				guideIndex++;
			}
		}
	}
	private void Shoot3(){	//中层
		// Has its own timer, fireTime[2], so it can fire in the same frame as Shoot2.
		if(Time.time >= fireTime[2]){
			int val = canFly?25:38;
			fireTime[2] = Time.time+1.5f;
			ObjectBuffer.InstantiateObject(val,guidePosL[guideIndex].position,guidePosL[guideIndex].rotation);
			ObjectBuffer.InstantiateObject(val,guidePosR[guideIndex].position,guidePosR[guideIndex].rotation);
			if(guideIndex >= guidePosL.Length-1){
				guideIndex = 0;
			}else{
				guideIndex++;
			}
		}
	}
}
