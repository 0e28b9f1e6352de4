/*
 * Each frame while the game runs, picks the nearest object tagged Enemy as the player's target,
 * shows muzzle fire only while one exists, turns the turret toward it when auto orientation is on,
 * and fires a pooled bullet from every bullet position once per interval. Start calls the three
 * Change methods, which read the current tank's entry in PlayerManager.playerAttribute; calling
 * them again applies new levels.
 */
using UnityEngine;

/// <summary>
/// 玩家坦克武器: 按等级显示武器和装甲，自动瞄准最近的敌人并开火
/// </summary>
public class Weapons : MonoBehaviour {
	public Attribute attribute;
	public int skillBullet;	//技能导弹在对象池中的编号
	[System.NonSerialized]
	public MaterialFlash _flash;

	private Transform _turret;
	private float _fireInterval;
	private float _fireTime;

	void Awake () {
		_flash = GetComponent<MaterialFlash>();
		_turret = GetComponent<TankMovementMotor>().weapons;
	}

	void Start () {
		WeaponsChange();
		ArmorsChange();
		AttackSpeedChange();
	}

	private PlayerAttribute Current {
		get { return PlayerManager.playerAttribute[PlayerManager.currentTank]; }
	}

	//每三级换一种外观
	private void ShowLevel (MeshRenderer[] meshes, int level) {
		for (int i = 0; i < meshes.Length; i++) {
			// Only index level / 3 is enabled: levels 0–2 show mesh 0 and level 4 shows mesh 1. At
			// 3 × meshes.Length or above, no mesh shows.
			meshes[i].enabled = i == level / 3;
		}
	}

	public void WeaponsChange () {
		ShowLevel(attribute.weapons, Current.weaponsLevel);
	}

	public void ArmorsChange () {
		ShowLevel(attribute.armors, Current.ArmorLevel);
	}

	public void AttackSpeedChange () {
		_fireInterval = Current.attackSpeed[Current.attackSpeedLevel];
	}

	void Update () {
		if (UIManager.gameState != UIManager.GameState.run) return;
		Transform target = null;
		float nearest = float.MaxValue;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
			float distance = Vector3.Distance(enemy.transform.position, transform.position);
			if (distance < nearest) {
				nearest = distance;
				target = enemy.transform;
			}
		}
		PlayerManager.instance.playerTarget = target;
		for (int i = 0; i < attribute.muzzle.Length; i++) {
			attribute.muzzle[i].fireRender.enabled = target != null;
		}
		if (target == null) return;

		if (PlayerManager.AutoOrientation) {
			Vector3 dir = target.position - _turret.position;
			dir.y = 0;
			// With y zeroed the turret only yaws; Slerp moves it by deltaTime × turretSpeed of the
			// remaining angle each frame, so it eases toward the target rather than snapping.
			_turret.rotation = Quaternion.Slerp(_turret.rotation, Quaternion.LookRotation(dir), Time.deltaTime * Current.turretSpeed[Current.turretSpeedLevel]);
		}
		if (Time.time < _fireTime) return;
		_fireTime = Time.time + _fireInterval;
		for (int i = 0; i < attribute.bulletPos.Length; i++) {
			ObjectBuffer.InstantiateObject(attribute.bullet, attribute.bulletPos[i].position, attribute.bulletPos[i].rotation);
			// gunTP[i] pairs with bulletPos[i], so gunTP needs at least as many entries as
			// bulletPos.
			attribute.gunTP[i].Play(true);
		}
	}

	//技能: 每个敌人头顶落下一枚导弹
	public void Skill () {
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
			GameObject missile = ObjectBuffer.InstantiateObject(skillBullet, enemy.transform.position + new Vector3(0, 40, 0), Quaternion.identity);
			missile.GetComponent<SkillBullet>().target = enemy.transform;
		}
	}
}
