/*
 * Tracks the player tank's life and stats in static fields that other scripts read and change.
 * Update acts only while the UI game state is run, and it switches on playerState. Birth spawns
 * the selected prefab, finds its Smoke child and sets HP to 100. Dead plays explosion effects,
 * hides the tank and notifies the UI after one second. Resurrection reactivates the tank and heals
 * it. Each case ends in wait, so it runs once until another state is set. Damage and healing
 * toggle the smoke at half HP and the warning at 20% HP.
 */
using UnityEngine;
using System.Collections;
public class PlayerManager : MonoBehaviour {

  
    public Transform[] playerPrefab;
    public GameObject playerExplo;
    public static Transform playerTransform;
    public static Weapons WeaponsScript;	
    public static PlayerState playerState;
    public static int playerGoldNum = 0;
    public static PlayerAttribute[] playerAttribute = new PlayerAttribute[3];
    public static int playerScoreNum = 0;
    public Transform playerTarget;
    /// <summary>
    /// Used as the index into playerPrefab at birth, so it must be below that array's length.
    /// </summary>
    public static int currentTank = 0;	
	
    //角色属性
    public static float playerHP = 0;
    public static float playerMaxHP = 0;

    public static bool AutoOrientation = false;
	
    public static bool tankInvincible = false;//坦克是否无敌;
	
    public static bool isDeathTip = false;

    private Vector3 birthPos = new Vector3(0f, 0.5f,0f);
    private static GameObject smoke;
    //布尔属性
    public static bool Invincible;
    public static bool DoubleGold ;
    public static int BoomNum;

    public static int[] buyPropCount = new int[3];
    public static PlayerManager instance;
	
    void Awake()
    {
        instance = this;
		UIManager.InsPlayerPrefs();
    }
	void Start ()
    {
        // The first Update that runs while the game state is run spawns the tank.
        playerState = PlayerState.birth;
    }
    //添加分数
    public static void AddScore(int num)
    {
        playerScoreNum += num;
    }
    //添加金币
    public static void AddGold(int num)
    {
        playerGoldNum += num;
    }
    //消耗金币
    public static bool LessenGold(int num)
    {
        // Spends only when the balance covers the cost; with 50 gold and a cost of 80 it returns
        // false and leaves 50.
        if (playerGoldNum >= num)
        {
            playerGoldNum  -= num;
        }
        else
        {
            return false;
        }
        return true;
    }
    //增加HP
    public static void AddHP(float hp)
    {
        // The thresholds are compared with HP before adding, so effects clear only when HP crosses
        // upward. With max 100, 40 + 20 turns the smoke off, but 60 + 20 changes nothing. The
        // smoke reference comes from birth, so this must not run before the tank spawns.
        if (playerHP <= playerMaxHP * 0.5f && playerHP + hp > playerMaxHP * 0.5f)
        {
            if (smoke.active)
            {
                smoke.active = false;
            }
        }
        if (playerHP <= playerMaxHP * 0.2f && playerHP + hp > playerMaxHP * 0.2f)
        {
            GameScene.instrance.StopLowLifeTip();
        }
        playerHP += hp;
        // Clamps healing so HP never exceeds playerMaxHP.
        if (playerHP >= playerMaxHP)
        {
            playerHP = playerMaxHP;
            
        }
    }
    public static void ApplyNPCDamage(float damage)
    {
        // A hit is ignored entirely while the shield prop is positive, the tank is inactive, or
        // tankInvincible is set. Under currentLevelInvincible the flash still plays, but HP stays
        // the same.
        if (UIManager.shieldProp <= 0f && playerTransform.gameObject.active && !tankInvincible)
        {
            if (!UIManager.currentLevelInvincible)
            {
                playerHP -= damage;
            }
            WeaponsScript._flash.Flash();
            // Demo mode floors HP at 10 and returns before the smoke, warning and death checks, so
            // the tank never dies there.
            if (GameManager.gameMode == GameManager.DEMO_MODE)
            {
                if (playerHP <= 10f)
                {
                    playerHP = 10f;
                }
                return;
            }
            // In this mode any hit that gets this far sets game over, yet the checks below still
            // run.
            if (GameManager.gameMode == GameManager.NO_HURT_MODE)
            {
                UIManager.isShowGameOver = true;
                UIManager.gameState = UIManager.GameState.GameOver;
            }
			if (playerHP <= playerMaxHP * 0.5f && !smoke.active)//坦克HP少于一半时，出现白烟state
			{
				smoke.active = true;
			}
			if (playerHP <= playerMaxHP * 0.2f)
			{
                //开始闪烁警报
                GameScene.instrance.StartLowLifeTip();
			}
			// Update picks up the dead state on its next run while the game state is run.
			if (playerHP <= 0f) //玩家HP小于0，切换为死亡状态
			{
				playerHP = 0f;
                playerState = PlayerState.dead;
			}
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (UIManager.gameState != UIManager.GameState.run)
        {
            return;
        }
        switch (playerState)
        {
            // 玩家出生
            case PlayerState.birth:

                //初始化人物
                playerTransform = Instantiate(playerPrefab[currentTank], birthPos, Quaternion.identity) as Transform;
                WeaponsScript = playerTransform.GetComponent<Weapons>();
			    smoke = playerTransform.FindChild("Smoke").gameObject;
			    if (smoke)
			    {
				    smoke.active = false;
			    }
                playerHP = playerMaxHP = 100f;
                playerState = PlayerState.wait;
                break;
             // 玩家死亡
            case PlayerState.dead:
                // Switching to wait first ensures the death sequence runs only once.
                playerState = PlayerState.wait;
                Instantiate(playerExplo, playerTransform.position, playerTransform.rotation);
                ObjectBuffer.InstantiateObject(12, playerTransform.position, Quaternion.Euler(-90f, 0f, 0f));
                // Deactivating the tank also makes ApplyNPCDamage ignore further hits.
                playerTransform.gameObject.SetActiveRecursively(false);
                GameOver();
                break;
            case PlayerState.Resurrection:
                playerTransform.gameObject.SetActiveRecursively(true);
                // Birth fixed max HP at 100, so this refills to full, and crossing the thresholds
                // clears the smoke and the warning.
                AddHP(100);
                // The flag is cleared before the skill fires, so one request triggers one skill.
                if (UIManager.useSkill)
                {
                    UIManager.useSkill = false;
                    WeaponsScript.Skill();
                }
                playerState = PlayerState.wait;
                break;
        }
    }

    private void GameOver()
    {
        StartCoroutine("onGameOver");
    }

    IEnumerator onGameOver()
    {
        // The one-second wait lets the explosion play before the UI gets deathRecieve.
        yield return new WaitForSeconds(1);
        UIManager.UIMANAGER.SendMessage("deathRecieve");
    }
    public enum PlayerState
    {
        wait,
        
        birth,

        dead,

        Resurrection
    }
	
}
