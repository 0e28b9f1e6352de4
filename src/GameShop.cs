/*
 * Runs the upgrade shop for the current tank, reading and writing six attribute levels in
 * PlayerManager.playerAttribute[PlayerManager.currentTank]. A buy click goes through
 * AttributeChange, which checks the cap of 10 and the gold, charges the price and then calls
 * UpdateShop. UpdateShop is the common refresh: it sets the guide mask, icons, level lights and
 * next-price labels, and dims the full-upgrade button. ShopReset refunds part of the spent gold
 * and sets every level back to 0.
 */
using UnityEngine;

public class GameShop : MonoBehaviour {
    public GameObject  shop;
    /// <summary>
    /// Filled in Start from the TweenPosition components on shop. Exit reads entries 0 and 1, so
    /// shop needs at least two of them.
    /// </summary>
    TweenPosition[] shopTP;

    /// <summary>
    /// Icon slots set in ChangeSprite: 0 is armor, 1 is weapons, 2 is movement speed.
    /// </summary>
    public UISprite[] attSprite;
    
    /// <summary>
    /// Icons are picked by level / 3. Levels 0-2 give entry 0, 3-5 give entry 1, 6-8 give entry 2
    /// and 9-10 give entry 3, so four entries cover levels 0 to 10. These arrays serve tank 0, and
    /// the arrays ending in 1 serve tank 1.
    /// </summary>
    string[] armorSprite = {"UI_Shop_Armor01","UI_Shop_Armor02","UI_Shop_Armor03","UI_Shop_Armor04"};
    string[] aweaponsSprite = { "UI_Shop_FirePower01", "UI_Shop_FirePower02", "UI_Shop_FirePower03", "UI_Shop_FirePower04" };

    string[] armorSprite1 = { "UI_Shop_Armor01_02", "UI_Shop_Armor02_02", "UI_Shop_Armor03_02", "UI_Shop_Armor04_02" };
    string[] aweaponsSprite1 = { "UI_Shop_FirePower01_02", "UI_Shop_FirePower02_02", "UI_Shop_FirePower03_02", "UI_Shop_FirePower04_02" };

    /// <summary>
    /// Price of the next level, indexed by the current level: at level 0 it costs 10, at level 9 it
    /// costs 400. Entry 10 is 0 and is read only by ChangeSkillLabel, so a capped attribute shows
    /// 0.
    /// </summary>
    int[] armorSpendMoney = {10,30,50,100,150,200,250,300,350,400,0};
    int[] weaponsSpendMoney = { 10,30,50,100,150,200,250,300,350,400, 0 };
    int[] moveSpeedSpendMoney = { 10, 30, 50, 100, 150, 200, 250, 300, 350, 400, 0};
    int[] attackSpeedMoney = { 10,30,50,100,150,200,250,300,350,400, 0 };
    int[] turretSpeedMoney = { 10, 30, 50, 100, 150, 200, 250, 300, 350, 400, 0 };
    int[] propsAdsorptionMoney = { 10,30,50,100,150,200,250,300,350,400, 0 };

    public UILabel shopLabel;
    public GameObject shopTip;
    public UILabel[] skillLabel;
    public GameObject buyTips;
    
    /// <summary>
    /// One light per level. Entry i is lit when level i+1 is bought, so each array needs ten
    /// entries.
    /// </summary>
    public UISprite[] armorLight;
    public UISprite[] weaponsLight;
    public UISprite[] moveSpeedLight;
    public UISprite[] attackSpeedLight;
    public UISprite[] turretSpeedLight;
    public UISprite[] propsAdsorptionLight;

    public UISlicedSprite fullAttributeSprite;
    public BoxCollider fullAttributeBox;

    /// <summary>
    /// Guide overlay for wave 1, set by CheckMaskState. The TweenScale on maskBuyBtn runs only
    /// while the overlay is meant to show.
    /// </summary>
    public GameObject mask;
    public GameObject maskBuyBtn;

	/// <summary>
	/// Assigned in Awake, so other objects can reach the shop before its Start runs.
	/// </summary>
	public static GameShop instance; 

    void Awake()
	{
		instance = this;
	}

    // Use this for initialization
    void Start () {
        // Start fills the tween list, refreshes the shop from the current levels and shows the
        // gold. buyTips is hidden only if it is assigned.
        shopTP = shop.GetComponents<TweenPosition>();
        UpdateShop();
        shopLabel.text = PlayerManager.playerGoldNum.ToString();

        if (buyTips)
        {
            buyTips.SetActiveRecursively(false);
        }
    }

    void CloseTips()
    {
        buyTips.SetActiveRecursively(false);
    }

    /// <summary>
    /// 更新商店
    /// </summary>
    public void UpdateShop()
    {
        // Lights are only switched on in this refresh, so when levels drop, ShopReset has to
        // switch them off itself.
        CheckMaskState();
        ChangeSprite();
        ChangeLight();
        ChangeSkillLabel();

        // The full-upgrade control is disabled only when all six levels are exactly 10.
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel == 10 &&
        PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel == 10 &&
        PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel == 10 &&
        PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel == 10 &&
        PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel == 10 &&
        PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel == 10)
        {
            fullAttributeSprite.alpha = 0.5f;
            fullAttributeBox.enabled = false;
        }
        else 
        {
            fullAttributeSprite.alpha = 1f;
            fullAttributeBox.enabled = true;
        }
        // GameScene is told about the change only when its instance exists, so the shop can also
        // refresh outside that scene.
        if (GameScene.instrance)
        {
            GameScene.instrance.checkIsShowShop();
        }
    }

    /// <summary>
    /// Outside wave 1, or once the "isHasMask" preference is 1, the mask is hidden and the tween
    /// stopped. In wave 1, weapons level 3 or more hides the mask and stores the flag. Otherwise
    /// the mask is shown only when UIManager.level[1] is not 1; when that entry is 1, the mask
    /// keeps its current state.
    /// </summary>
    void CheckMaskState()
    {
        // 第一关才显示购买引导遮罩
        if (NPCManager.currentWaveNum != 1)
        {
            if (maskBuyBtn)
            {
                maskBuyBtn.GetComponent<TweenScale>().enabled = false;
            }
            mask.SetActiveRecursively(false);
            return;
        }

        // 加载遮罩
        int hasMask = PlayerPrefs.GetInt("isHasMask", 0);
        // The preference reads 0 when never saved. Once it is 1, the mask stays hidden in every
        // later session.
        if (hasMask == 1)
        {
            if (maskBuyBtn)
            {
                maskBuyBtn.GetComponent<TweenScale>().enabled = false;
            }
            mask.SetActiveRecursively(false);
            return;
        }

        // 第一种情况。如果买了枪管就把遮罩关了
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel >= 3)
        {
            if (maskBuyBtn)
            {
                maskBuyBtn.GetComponent<TweenScale>().enabled = false;
            }
            mask.SetActiveRecursively(false);
            // Once stored, the first check returns early on every later call. With weapons at 3 or
            // more, the show branch below cannot run either.
            PlayerPrefs.SetInt("isHasMask", 1);
        }

        // 第一次进关卡
        if (UIManager.level[1] == 1)
        {
            return;
        }

        // 第二种情况。如果没买枪管就显示遮罩
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel < 3)
        {
            // Weapons level 3 is the first icon change (3 / 3 = 1) and costs 10 + 30 + 50 = 90
            // gold to reach.
            if (maskBuyBtn)
            {
                maskBuyBtn.GetComponent<TweenScale>().enabled = true;
            }
            if (mask)
            {
                mask.SetActiveRecursively(true);
            }
        }
    }
	
    /// <summary>
    /// 更新联动UI
    /// </summary>
	void Update () 
    {
        // Polled each frame, so the label follows gold changes made anywhere.
        shopLabel.text = PlayerManager.playerGoldNum.ToString();
    }

    /// <summary>
    /// Tank 0 uses the plain sprite names and tank 1 the _02 names; any other tank leaves the icons
    /// unchanged. Example: weaponsLevel 7 gives 7 / 3 = 2, the third weapons icon.
    /// </summary>
    public void ChangeSprite()
    {
        if (PlayerManager.currentTank == 0)
        {
            attSprite[1].spriteName = aweaponsSprite[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel / 3];
            attSprite[0].spriteName = armorSprite[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel / 3];
            attSprite[2].spriteName = "UI_Shop_MovementSpeed";
        }
        else if (PlayerManager.currentTank == 1)
        {
            attSprite[1].spriteName = aweaponsSprite1[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel / 3];
            attSprite[0].spriteName = armorSprite1[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel / 3];
            attSprite[2].spriteName = "UI_Shop_MovementSpeed_02";
        }
    }

    /// <summary>
    /// 退出商店
    /// </summary>
    void Exit()
    {
        // The second tween is enabled only when neither tween is running, so an Exit during an
        // animation leaves the tweens alone.
        if (!shopTP[0].enabled && !shopTP[1].enabled)
        {
            shopTP[1].enabled = true;
        }
        // 该GameScene已被销毁
        if (PlayerManager.playerTransform != null)
        {
            // Only weapons, armor and attack speed are pushed to the weapons script, and only
            // while a player transform exists.
            PlayerManager.WeaponsScript.WeaponsChange();
            PlayerManager.WeaponsScript.ArmorsChange();
            PlayerManager.WeaponsScript.AttackSpeedChange();
        }
    }



    /// <summary>
    /// True only when "isVersion" is 1. The preference reads 0 when never saved.
    /// </summary>
    bool isVersion()
    {
        return PlayerPrefs.GetInt("isVersion", 0) == 1;
    }

    /// <summary>
    /// 更改属性升级标签
    /// </summary>
    public void ChangeSkillLabel()
    {
        // Each label shows the cost-table entry at the current level. The <= 10 guard keeps the
        // index inside the 11-entry tables.
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel <= 10)
        {
            skillLabel[0].text = armorSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel].ToString();
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel <= 10)
        {
            skillLabel[1].text = weaponsSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel].ToString();
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel <= 10)
        {
            skillLabel[2].text = moveSpeedSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel].ToString();
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel <= 10)
        {
            skillLabel[3].text = attackSpeedMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel].ToString();
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel <= 10)
        {
            skillLabel[4].text = turretSpeedMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel].ToString();
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel <= 10)
        {
            skillLabel[5].text = propsAdsorptionMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel].ToString();
        }
    }

    /// <summary>
    /// 更换灯光特效
    /// </summary>
    public void ChangeLight()
    {
        // Lights 0 to level-1 are turned on. Lights above the level are not turned off here.
        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel; i++)
        {
            armorLight[i].enabled = true;
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel; i++)
        {
            weaponsLight[i].enabled = true;
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel; i++)
        {
            moveSpeedLight[i].enabled = true;
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel; i++)
        {
            attackSpeedLight[i].enabled = true;
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel; i++)
        {
            turretSpeedLight[i].enabled = true;
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel; i++)
        {
            propsAdsorptionLight[i].enabled = true;
        }
    }

    /// <summary>
    /// 重置商店
    /// </summary>
    public void ShopReset()
    {
        // Each bought level refunds 80% of its price, truncated to int, and its light is switched
        // off. Example: armor level 3 returns 8 + 24 + 40 = 72 gold. The loops use the levels as
        // bounds, so they must run before the levels are zeroed below.
        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel; i++)
        {
            armorLight[i].enabled = false;
            PlayerManager.AddGold((int)(armorSpendMoney[i] * 0.8f));
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel; i++)
        {
            weaponsLight[i].enabled = false;
            PlayerManager.AddGold((int)(weaponsSpendMoney[i] * 0.8f));
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel; i++)
        {
            moveSpeedLight[i].enabled = false;
            PlayerManager.AddGold((int)(moveSpeedSpendMoney[i] * 0.8f));
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel; i++)
        {
            attackSpeedLight[i].enabled = false;
            PlayerManager.AddGold((int)(attackSpeedMoney[i] * 0.8f));
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel; i++)
        {
            turretSpeedLight[i].enabled = false;
            PlayerManager.AddGold((int)(turretSpeedMoney[i] * 0.8f));
        }

        for (int i = 0; i < PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel; i++)
        {
            propsAdsorptionLight[i].enabled = false;
            PlayerManager.AddGold((int)(propsAdsorptionMoney[i] * 0.8f));
        }

        PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel = 0;
        PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel = 0;
        PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel = 0;
        PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel = 0;
        PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel = 0;
        PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel = 0;

        // With every level at 0, the icons return to entry 0 and every price label shows 10.
        ChangeSprite();
        ChangeSkillLabel();
        UpdateShop();
    }

    /// <summary>
    /// obj.name "Button1" to "Button6" selects armor, weapons, moveSpeed, attackSpeed, turretSpeed
    /// and propsAdsorption. Any other name buys nothing but still refreshes the shop.
    /// </summary>
    private void AttributeChange(GameObject obj)
    {
        int moneyNeed = 0;
        switch (obj.name)
        {
            case "Button1":
                // At the cap, the method returns before UpdateShop, so nothing is charged or
                // redrawn.
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel >= 10){
                    return;
                }
                // Example: ArmorLevel 4 costs armorSpendMoney[4] = 150. On success light 4 turns
                // on and the level becomes 5. The light is lit before the increment, so its index
                // matches the level just bought.
                moneyNeed = armorSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    armorLight[PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel++;
                }
                else 
                {
                    // Gold is checked before LessenGold, so a failed buy leaves both gold and
                    // level unchanged.
                    coinNotEnough();
                }
                // Only armor and weapons icons depend on level, so only these two cases redraw
                // sprites.
                ChangeSprite();
                break;
            case "Button2":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel >= 10){
                    return;
                }
                moneyNeed = weaponsSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    weaponsLight[PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel++;
                }
                else
                {
                    coinNotEnough();
                }
                ChangeSprite();
                break;
            case "Button3":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel >= 10){
                    return;
                }
                moneyNeed = moveSpeedSpendMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    moveSpeedLight[PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel++;
                }
                else
                {
                    coinNotEnough();
                }
                break;
            case "Button4":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel >= 10){
                    return;
                }
                moneyNeed = attackSpeedMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    attackSpeedLight[PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel++;
                }
                else
                {
                    coinNotEnough();
                }
                break;
            case "Button5":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel >= 10){
                    return;
                }
                moneyNeed = turretSpeedMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    turretSpeedLight[PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel++;
                }
                else
                {
                    coinNotEnough();
                }
                break;
            case "Button6":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel >= 10){
                    return;
                }
                moneyNeed = propsAdsorptionMoney[PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel];
                if (PlayerManager.playerGoldNum >= moneyNeed)
                {
                    PlayerManager.LessenGold(moneyNeed);
                    propsAdsorptionLight[PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel].enabled = true;
                    PlayerManager.playerAttribute[PlayerManager.currentTank].propsAdsorptionLevel++;
                }
                else
                {
                    coinNotEnough();
                }
                break;
            default:
                break;
        }
        UpdateShop();

    }

    /// <summary>
    /// Sends onTreatureClick with argument 110 to UIManager. DontRequireReceiver means nothing
    /// fails if no handler exists.
    /// </summary>
    private void coinNotEnough()
    {
        UIManager.UIMANAGER.SendMessage("onTreatureClick", 110, SendMessageOptions.DontRequireReceiver);
    }

}
