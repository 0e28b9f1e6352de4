/*
 * Runs one enemy per wave while the game state is run and a player exists. It spawns from the pool
 * at a random spawn point, times the wave, and when the enemy goes inactive grades stars from the
 * player's remaining HP, records them, and switches UIManager to the win state and game-over
 * panel. The state moves NPCUnits, Fight, Clear; only Awake sets it back to NPCUnits.
 */
using UnityEngine;

/// <summary>
/// 敌军管理: 每一波从对象池取出敌人，全部消灭后结算星级
/// </summary>
public class NPCManager : MonoBehaviour {
	public enum EnemyState {
		NPCUnits,	//出兵
		Fight,
		Clear
	}
	public static EnemyState enemyState;
	public static int currentWaveNum = 1;
	public static int WaveTime;	//本波用时(秒)
	public static bool destroyNPCBullet;

	public int[] enemyIndex = {0};	//敌人在对象池中的编号，按波轮换
	public Transform[] spawnPoints;

	private GameObject enemy;
	private float waveStartTime;

	void Awake () {
		enemyState = EnemyState.NPCUnits;
	}

	void Update () {
		if (UIManager.gameState != UIManager.GameState.run || PlayerManager.playerTransform == null) return;
		if (enemyState == EnemyState.NPCUnits) {
			Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
			// The wave cycles through enemyIndex: with {0, 1}, wave 1 uses pool 0, wave 2 uses 1,
			// wave 3 uses 0 again.
			enemy = ObjectBuffer.InstantiateObject(enemyIndex[(currentWaveNum - 1) % enemyIndex.Length], point.position, point.rotation);
			destroyNPCBullet = false;
			waveStartTime = Time.time;
			enemyState = EnemyState.Fight;
		} else if (enemyState == EnemyState.Fight) {
			WaveTime = Mathf.FloorToInt(Time.time - waveStartTime);
			// The pool hides a defeated enemy by deactivating it, so inactivity marks the wave as
			// won.
			if (!enemy.active) WaveWin();
		}
	}

	//按剩余血量给星
	private void WaveWin () {
		float hp = PlayerManager.playerHP / PlayerManager.playerMaxHP;
		// Example: 50 of 100 HP gives 0.5, two stars; exactly 0.66 also gives two, because the
		// tests are strict.
		int star = hp > 0.66f ? 3 : hp > 0.33f ? 2 : 1;
		// currentWaveNum indexes these 50-slot arrays, so it must stay within 1..50.
		UIManager.oneLevelStarNum[currentWaveNum - 1] = star;
		if (star > UIManager.levelStarNum[currentWaveNum - 1]) {
			UIManager.levelStarNum[currentWaveNum - 1] = star;
		}
		destroyNPCBullet = true;
		enemyState = EnemyState.Clear;
		UIManager.gameState = UIManager.GameState.GameWin;
		UIManager.UIMANAGER.SendMessage("ShowGameOver");
	}
}
