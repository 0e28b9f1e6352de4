/*
 * Persistent root of the NGUI menus and the game's shared static state. It loads the save into
 * static fields on Awake, adds panels as its children from its prefabs, and writes everything back
 * through SaveData on each menu change, purchase and shop close. Panels and the host reach most of
 * its private methods by SendMessage with the method name. Purchases go through
 * PaymentUtils.showPaymentTips with a charge id and a callback in which 1 means success, and the
 * callbacks that test for -1 do nothing on it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public enum GameState {
		run,
		Buy,
		GameOver,
		GameWin,
		over
	}
	/// <summary>
	/// Starting at over keeps NPCManager and ShowPause idle until ShowGameScene sets run.
	/// </summary>
	public static GameState gameState = GameState.over;

	public static GameObject UIMANAGER;
	public static GameObject SpecialEffect;	//boss血条的父节点

	public static int gameModeVal = 1;	//1 普通 2 生存
	public static int gameQuality = 0;	//0 高 1 低
	public static string currentLang = "Chinese";

	//道具时间
	public static float firePowerProp;
	public static float shieldProp;
	public static float speedProp;

	public static bool EndlessMode;
	public static bool useSkill;
	public static bool currentLevelInvincible;
	public static bool isShowGameOver;
	public static bool isInShop;
	public static bool isInTip;
	public static bool PlayIntroCinematic = true;

	public static float MusicVulome = 1f;
	public static float SoundVulome = 1f;

	public static int preDay;	//上次登录日: 公元1年1月1日起的天数
	public static int dayLogIndex;
	/// <summary>
	/// Start compares this with preDay using !=, so any change of day, even back to an earlier day,
	/// shows the daily login panel.
	/// </summary>
	public static int today { get { return (System.DateTime.Today-System.DateTime.MinValue).Days; } }	//今天, 与preDay同单位

	public static int[] level = new int[50];
	public static int[] levelStarNum = new int[50];
	/// <summary>
	/// Unlike levelStarNum, this is never saved; NPCManager writes the latest wave's stars here and
	/// only raises levelStarNum when the result is better.
	/// </summary>
	public static int[] oneLevelStarNum = new int[50];
	/// <summary>
	/// One ownership flag per tank, 1 for owned; the save default owns tank 0 only.
	/// </summary>
	public static int[] tank = new int[3];
	public static bool[] VirtKeyMove = new bool[2];

	//面板预设
	public GameObject backGroundPrefab;
	public GameObject mainMenuPrefab;
	public GameObject dayLogInPrefab;
	public GameObject levelPrefab;
	public GameObject selectTanksPrefab;
	public GameObject loadingPrefab;
	public GameObject settingPrefab;
	public GameObject strengthenPrefab;
	public GameObject gameScenePrefab;
	public GameObject pausePrefab;
	public GameObject helpPrefab;
	public GameObject gameOverPrefab;
	public GameObject maskPrefab;
	public GameObject newTipsPrefab;
	public GameObject pubPicturePrefab;
	public GameObject paymentTipsPrefab;
	public GameObject unlockSuccessPrefab;

	private GameObject backGround;
	private GameObject menu;	//当前菜单面板
	private GameObject dayLogIn;
	private GameObject strengthen;
	private GameObject gameScene;
	private GameObject pause;
	private GameObject help;
	private GameObject pubPicture;
	private GameObject paymentTips;
	private GameObject shopCaller;

	//超级宝箱: 4_1..4_7
	private string[] treasureTypes = {"AddArmorLevel","AddweaponsLevel","AddmoveSpeedLevel","AddattackSpeedLevel","AddturretSpeedLevel","AddpropsAdsorptionLevel","AddGold"};

	void Awake () {
		UIMANAGER = gameObject;
		SpecialEffect = transform.FindChild("SpecialEffect").gameObject;
		// Keeps this root, and so every panel under it, alive when LoadLevel switches to the
		// battle scene.
		DontDestroyOnLoad(gameObject);
		// The save is read before the payment SDK starts, so purchase callbacks see loaded values.
		InsPlayerPrefs();
		PaymentSDK.getInstance.initPaymentSDK();
	}

	void Start () {
		ShowBackGround();
		ShowMainMenu();
		if(preDay != today){
			dayLogIn = AddPanel(dayLogInPrefab);
		}
	}

	void Update () {
		//无伤模式被击中
		if(isShowGameOver){
			isShowGameOver = false;
			gameState = GameState.GameOver;
			ShowGameOver();
		}
	}

	/// <summary>
	/// 读取存档
	/// </summary>
	public static void InsPlayerPrefs () {
		// Keys carry the tank index, e.g. "weaponsLevel2" for tank 2; missing keys default to
		// level 0.
		for(int i=0; i<3; i++){
			PlayerAttribute atr = new PlayerAttribute();
			atr.weaponsLevel = PlayerPrefs.GetInt("weaponsLevel"+i,0);
			atr.ArmorLevel = PlayerPrefs.GetInt("ArmorLevel"+i,0);
			atr.moveSpeedLevel = PlayerPrefs.GetInt("moveSpeedLevel"+i,0);
			atr.attackSpeedLevel = PlayerPrefs.GetInt("attackSpeedLevel"+i,0);
			atr.turretSpeedLevel = PlayerPrefs.GetInt("turretSpeedLevel"+i,0);
			atr.propsAdsorptionLevel = PlayerPrefs.GetInt("propsAdsorptionLevel"+i,0);
			PlayerManager.playerAttribute[i] = atr;
			tank[i] = PlayerPrefs.GetInt("tank"+i,i==0?1:0);
		}
		for(int i=0; i<level.Length; i++){
			// By default only level 0 is unlocked.
			level[i] = PlayerPrefs.GetInt("level"+i,i==0?1:0);
			levelStarNum[i] = PlayerPrefs.GetInt("levelStarNum"+i,0);
		}
		PlayerManager.playerGoldNum = PlayerPrefs.GetInt("gold",0);
		PlayerManager.BoomNum = PlayerPrefs.GetInt("boom",0);
		// Stored as an int, 1 for true, matching SaveData.
		PlayerManager.DoubleGold = PlayerPrefs.GetInt("doubleGold",0)==1;
		currentLang = PlayerPrefs.GetString("lang","Chinese");
		gameQuality = PlayerPrefs.GetInt("quality",0);
		MusicVulome = PlayerPrefs.GetFloat("music",1f);
		SoundVulome = PlayerPrefs.GetFloat("sound",1f);
		preDay = PlayerPrefs.GetInt("preDay",0);
		dayLogIndex = PlayerPrefs.GetInt("dayLogIndex",0);
	}

	/// <summary>
	/// 保存存档
	/// </summary>
	public static void SaveData () {
		// Mirrors InsPlayerPrefs key for key; a saved field must be added to both.
		for(int i=0; i<3; i++){
			PlayerAttribute atr = PlayerManager.playerAttribute[i];
			PlayerPrefs.SetInt("weaponsLevel"+i,atr.weaponsLevel);
			PlayerPrefs.SetInt("ArmorLevel"+i,atr.ArmorLevel);
			PlayerPrefs.SetInt("moveSpeedLevel"+i,atr.moveSpeedLevel);
			PlayerPrefs.SetInt("attackSpeedLevel"+i,atr.attackSpeedLevel);
			PlayerPrefs.SetInt("turretSpeedLevel"+i,atr.turretSpeedLevel);
			PlayerPrefs.SetInt("propsAdsorptionLevel"+i,atr.propsAdsorptionLevel);
			PlayerPrefs.SetInt("tank"+i,tank[i]);
		}
		for(int i=0; i<level.Length; i++){
			PlayerPrefs.SetInt("level"+i,level[i]);
			PlayerPrefs.SetInt("levelStarNum"+i,levelStarNum[i]);
		}
		PlayerPrefs.SetInt("gold",PlayerManager.playerGoldNum);
		PlayerPrefs.SetInt("boom",PlayerManager.BoomNum);
		PlayerPrefs.SetInt("doubleGold",PlayerManager.DoubleGold?1:0);
		PlayerPrefs.SetString("lang",currentLang);
		PlayerPrefs.SetInt("quality",gameQuality);
		PlayerPrefs.SetFloat("music",MusicVulome);
		PlayerPrefs.SetFloat("sound",SoundVulome);
		PlayerPrefs.SetInt("preDay",preDay);
		PlayerPrefs.SetInt("dayLogIndex",dayLogIndex);
	}

	/// <summary>
	/// 当前坦克所有属性满级
	/// </summary>
	public static bool isFullAtr () {
		// PlayerManager.currentTank must be 0..2. Each level must equal exactly 10, the value the
		// purchase paths write.
		PlayerAttribute atr = PlayerManager.playerAttribute[PlayerManager.currentTank];
		return atr.weaponsLevel == 10 && atr.ArmorLevel == 10 && atr.moveSpeedLevel == 10
			&& atr.attackSpeedLevel == 10 && atr.turretSpeedLevel == 10 && atr.propsAdsorptionLevel == 10;
	}

	public static void PlayMusic (AudioClip clip) {
		UIMANAGER.GetComponent<AudioSource>().PlayOneShot(clip,SoundVulome);
	}

	private GameObject AddPanel (GameObject prefab) {
		return NGUITools.AddChild(gameObject,prefab,0f);
	}

	//换菜单面板
	private void ShowMenu (GameObject prefab) {
		// Saving comes first, then the current menu panel is replaced, so only the panel held in
		// menu is ever open.
		SaveData();
		NGUITools.Destroy(menu);
		menu = AddPanel(prefab);
	}

	void ShowBackGround () {
		// The background is created once and reused until ShowGameScene destroys it.
		if(!backGround){
			backGround = AddPanel(backGroundPrefab);
		}
	}

	void ShowMainMenu () {
		ShowMenu(mainMenuPrefab);
	}

	void ShowLevel () {
		PlayIntroCinematic = false;
		ShowMenu(levelPrefab);
	}

	void ShowSelectTanks () {
		ShowMenu(selectTanksPrefab);
	}

	void ShowLoading () {
		ShowMenu(loadingPrefab);
	}

	void ShowSetting () {
		ShowMenu(settingPrefab);
	}

	void CloseLoading () {
		NGUITools.Destroy(menu);
	}

	void CloseDayLogIn () {
		SaveData();
		NGUITools.Destroy(dayLogIn);
	}

	void ShowMask () {
		// The mask removes itself after 0.5 s.
		Destroy(AddPanel(maskPrefab),0.5f);
	}

	void ShowStrengthen (GameObject caller) {
		// The caller is reactivated in CloseStrengthen and offered closeShopCallback if one of its
		// components has it.
		shopCaller = caller;
		isInShop = true;
		strengthen = AddPanel(strengthenPrefab);
	}

	//商店关闭动画结束
	void CloseStrengthen () {
		NGUITools.Destroy(strengthen);
		isInShop = false;
		SaveData();
		shopCaller.active = true;
		shopCaller.SendMessage("closeShopCallback",SendMessageOptions.DontRequireReceiver);
	}

	void ShowGameScene () {
		NGUITools.Destroy(backGround);
		// The battle panel is made once and reused across restarts.
		if(!gameScene){
			gameScene = AddPanel(gameScenePrefab);
		}
		// The level is chosen by currentWaveNum, and the start time is stored for PaymentLog.
		GameManager.instance.selectLevel(NPCManager.currentWaveNum);
		PaymentLog.instance.time = Time.time;
		// Copies the bought invincibility into this level's flag, which onInvincibleResult also
		// sets.
		currentLevelInvincible = PlayerManager.Invincible;
		gameState = GameState.run;
	}

	void CloseGameScene () {
		NGUITools.Destroy(gameScene);
		gameState = GameState.over;
	}

	void ShowPause () {
		// Pausing only works in battle; timeScale 0 stops scaled time until ClosePause sets it
		// back to 1.
		if(gameState != GameState.run) return;
		Time.timeScale = 0;
		pause = AddPanel(pausePrefab);
	}

	//关闭暂停或帮助，继续游戏
	void ClosePause () {
		NGUITools.Destroy(pause);
		// Also used to leave help, so it clears both panels and returns to run.
		NGUITools.Destroy(help);
		Time.timeScale = 1;
		gameState = GameState.run;
	}

	void ShowHelp () {
		help = AddPanel(helpPrefab);
	}

	void ShowGameOver () {
		AddPanel(gameOverPrefab);
	}

	//玩家死亡，正版可满血复活
	void deathRecieve () {
		// With the "isVersion" flag at 1, charge 8 is offered; otherwise result 2 goes straight to
		// game over.
		if(PlayerPrefs.GetInt("isVersion",0) == 1){
			PaymentUtils.self.showPaymentTips("8",onResurrectionResult);
		}else{
			onResurrectionResult(2);
		}
	}

	void onResurrectionResult (int result) {
		if(result == 1){
			// Success revives the player and returns to run; -1 changes nothing; any other result
			// closes the tips and ends the game.
			PlayerManager.playerState = PlayerManager.PlayerState.Resurrection;
			useSkill = true;
			gameState = GameState.run;
		}else if(result != -1){
			hidePaymentTips();
			gameState = GameState.GameOver;
			ShowGameOver();
		}
	}

	void ShowQuit () {
		PaymentSDK.getInstance.exitGame();
	}

	/// <summary>
	/// The same index chooses both the picture and the payment tips text.
	/// </summary>
	void ShowPubPic (string index) {
		pubPicture = AddPanel(pubPicturePrefab);
		pubPicture.GetComponent<PubPicture>().showSp(index);
		paymentTips = AddPanel(paymentTipsPrefab);
		paymentTips.GetComponent<PaymentTips>().resetTipsInfo(index);
	}

	void hidePaymentTips () {
		NGUITools.Destroy(paymentTips);
		NGUITools.Destroy(pubPicture);
	}

	void showNewTips2 (string tip) {
		ShowNewTips().setTips2(tip);
	}

	private NewTips ShowNewTips () {
		isInTip = true;
		return AddPanel(newTipsPrefab).GetComponent<NewTips>();
	}

	//计费成功提示
	private void PaySuccess (string index) {
		SaveData();
		// The tip id is the charge id plus "_ok", e.g. "3_ok" for double gold.
		ShowNewTips().setTips(PaymentUtils.self.getTipsInfoByID(index+"_ok"));
	}

	void onDoubleGoldClick () {
		PaymentUtils.self.showPaymentTips("3",onDoubleGoldResult);
	}

	void onDoubleGoldResult (int result) {
		if(result == 1){
			PlayerManager.DoubleGold = true;
			PaySuccess("3");
		}
	}

	void onInvincibleClick () {
		PaymentUtils.self.showPaymentTips("2",onInvincibleResult);
	}

	void onInvincibleResult (int result) {
		if(result == 1){
			PlayerManager.Invincible = true;
			currentLevelInvincible = true;
			PaySuccess("2");
		}
	}

	void onTreatureClick () {
		PaymentUtils.self.showPaymentTips("4",onTreatureResult);
	}

	void onTreatureResult (int result) {
		if(result == 1){
			// Random.Range with ints excludes the upper bound, so index is 0..6; 6 gives 800 gold
			// and is sent as "AddGold".
			int index = Random.Range(0,treasureTypes.Length);
			PlayerAttribute atr = PlayerManager.playerAttribute[PlayerManager.currentTank];
			switch(index){
			case 0: atr.ArmorLevel = 10; break;
			case 1: atr.weaponsLevel = 10; break;
			case 2: atr.moveSpeedLevel = 10; break;
			case 3: atr.attackSpeedLevel = 10; break;
			case 4: atr.turretSpeedLevel = 10; break;
			case 5: atr.propsAdsorptionLevel = 10; break;
			default: PlayerManager.AddGold(800); break;
			}
			SaveData();
			UpdateShop();
			GameObject unlock = AddPanel(unlockSuccessPrefab);
			unlock.SendMessage("Change",treasureTypes[index]);
			// The unlock notice removes itself after 2 s.
			Destroy(unlock,2f);
		}else if(result != -1){
			hidePaymentTips();
		}
	}

	void onFullAttributeClick () {
		PaymentUtils.self.showPaymentTips("5",onFullAttributeResult);
	}

	void onFullAttributeResult (int result) {
		if(result == 1){
			UpAllAttribute(10);
			PaySuccess("5");
		}
	}

	void UpAllAttribute (int val) {
		PlayerAttribute atr = PlayerManager.playerAttribute[PlayerManager.currentTank];
		// Chained assignments set all six attributes to val.
		atr.weaponsLevel = atr.ArmorLevel = atr.moveSpeedLevel = val;
		atr.attackSpeedLevel = atr.turretSpeedLevel = atr.propsAdsorptionLevel = val;
		SaveData();
		UpdateShop();
	}

	private void UpdateShop () {
		// Refreshes the shop only while its panel is open and its instance exists.
		if(strengthen && GameShop.instance){
			GameShop.instance.UpdateShop();
		}
	}

	void onBuyTankClick () {
		PaymentUtils.self.showPaymentTips("6",onBuyTankResult);
	}

	void onBuyTankResult (int result) {
		if(result == 1){
			// Marks the current tank owned, then tells the open menu panel through BuyTankSuccess.
			tank[PlayerManager.currentTank] = 1;
			SaveData();
			menu.SendMessage("BuyTankSuccess");
		}
	}
}
