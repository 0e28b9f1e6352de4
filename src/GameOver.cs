/*
 * Runs the end-of-wave result panel. On start it either hands off to a purchase prompt or fills in
 * the score, wave number, title, a random reward and the first star. Buttons go through
 * PausePanel, which enables one of the panel's TweenPosition components and records gameOverState.
 * CloseGameOver reads that state and then loads a scene in a coroutine, advances to the next wave,
 * or reveals another star. closeShopCallback is the way back from the strengthen screen, and
 * fromFlag tells it which button opened that screen.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {
	
	
	public GameObject gameOver = null;
	public UILabel[] gameOverLabel;
	public UILabel title;
	public GameObject nextWaveButton;
	/// <summary>
	/// Filled in initGameOver from the gameOver object's TweenPosition components. Index 0 is used
	/// for restart, 1 for main menu and 2 for next wave, so the order on that object matters.
	/// </summary>
	private TweenPosition[] gameOverTP;
	
	/// <summary>
	/// Holds "", "mainMenu", "Restart" or "NextWave". While it is empty, CloseGameOver only reveals
	/// the next star after a win.
	/// </summary>
	private string gameOverState = "";
	
	private AsyncOperation async = null;
	
	private int waveNum;

	public string[] titleText;
	public GameObject[] panel;
	public GameObject success, fault;
	
	public UILabel l;
	
	public GameObject shop;
	public GameObject restart;

	public GameObject awardTip;
	public UISprite[] starSprite;
	public TweenPosition[] starTP;
	public TweenScale[] starS;
	/// <summary>
	/// Counts the stars revealed so far; each ShowStar call reveals at most one.
	/// </summary>
	private int starIndex;
	/// <summary>
	/// 0 until a button sets it: 1 for Strongger, 2 for NextWave. closeShopCallback does nothing
	/// when it is 1.
	/// </summary>
	private int fromFlag;
	/// <summary>
	/// Indexed by the random reward index in initGameOver, so its order must match the reward
	/// branches there.
	/// </summary>
	private string[] awardTips = {"恭喜您获得5金币！","恭喜您获得13金币！","恭喜您获得1个炸弹！"};
	
	// Use this for initialization
	void Start () {
		// The purchase prompt replaces the result panel only after a win while the isVersion flag
		// is still 0.
		if(PlayerPrefs.GetInt("isVersion",0)==0 && UIManager.gameState == UIManager.GameState.GameWin){
			buyVersionTip();
		}else{
			initGameOver ();
		}
	}

	private void initGameOver(){
		// Before this line the field holds the level's start time; it becomes the elapsed seconds,
		// floored. For example, a start at 12.0 and a current time of 95.7 give 83.
		PaymentLog.instance.time = Mathf.FloorToInt(Time.time - PaymentLog.instance.time);
		PaymentLog.instance.isComplete = UIManager.gameState == UIManager.GameState.GameWin ? 1:0;
		PaymentLog.instance.SubmitLevelJudge();
		// With full attributes the shop is hidden and restart moves from x -63 to x -10.
		restart.transform.localPosition = new Vector3(UIManager.isFullAtr()?-10:-63,restart.transform.localPosition.y,restart.transform.localPosition.z);
		shop.SetActiveRecursively(!UIManager.isFullAtr());

		l.text = NPCManager.WaveTime.ToString();
		UIManager.SaveData ();

		NGUITools.SetActive(panel[1],false);
		// ShowStar and StarHoming index oneLevelStarNum with waveNum-1, so the wave number must be
		// at least 1.
		waveNum = NPCManager.currentWaveNum;
		gameOverLabel[1].text = NPCManager.currentWaveNum.ToString();
		gameOverLabel[0].text = PlayerManager.playerScoreNum.ToString();
		if (UIManager.gameState == UIManager.GameState.GameOver)
		{
			NGUITools.SetActive(nextWaveButton,false);
			// Chinese shows the success or fault objects at scale 66. Other languages set the
			// title text from titleText, with 0 for a loss and 1 for a win, at scale 44.
			if(UIManager.currentLang == "Chinese"){
				success.SetActiveRecursively(false);
				fault.SetActiveRecursively(true);
				title.transform.localScale = new Vector3(66,66,1);
			}else{
				title.text = titleText[0];
				title.transform.localScale = new Vector3(44,44,1);
			}
		}
		if(UIManager.gameState == UIManager.GameState.GameWin)
		{
			if(UIManager.currentLang == "Chinese"){
				success.SetActiveRecursively(true);
				fault.SetActiveRecursively(false);
				title.transform.localScale = new Vector3(66,66,1);
			}else{
				title.text = titleText[1];
				title.transform.localScale = new Vector3(44,44,1);
			}
			// The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2: 5
			// gold, 13 gold or one bomb.
			int index = Random.Range(0,3);
			if(index==0){
				PlayerManager.AddGold(5);
			}else if(index==1){
				PlayerManager.AddGold(13);
			}else{
				GameScene.instrance.addBoom(1);
			}
			awardTip.GetComponent<UILabel>().text = awardTips[index];
			awardTip.GetComponent<TweenScale>().enabled = true;
		    awardTip.GetComponent<TweenScale>().Play(true);
		}
		gameOverTP = gameOver.GetComponents<TweenPosition>();

		// Reveals only the first star; later stars appear on later CloseGameOver calls while
		// gameOverState is empty.
		ShowStar();
		checkCompleteLevel();
	}

	private void checkCompleteLevel(){
		// A win on wave 5 shows an unlock message once; the PlayerPrefs flag stops it from
		// repeating.
		if(UIManager.gameState == UIManager.GameState.GameWin && NPCManager.currentWaveNum==5){
			int isFirstLevel5 = PlayerPrefs.GetInt("isFirstLevel5",0);
			if(isFirstLevel5 == 0){
				Debug.Log("解锁霸天虎");
				PlayerPrefs.SetInt("isFirstLevel5",1);
				UIManager.UIMANAGER.SendMessage ("showNewTips2",("霸天虎，全满属性开启！"),SendMessageOptions.RequireReceiver);
			}
		}
	}


	void OnDestroy(){
		async = null;
	}
	
	private void ShowStar()
	{
		// For example, with 2 stars earned, calls at starIndex 0 and 1 reveal a star, and a third
		// call does nothing.
		if (starIndex < UIManager.oneLevelStarNum[waveNum-1])
		{
			starSprite[starIndex].enabled = true;
			starTP[starIndex].enabled = true;
			starS[starIndex].enabled = true;
			starIndex++;
		}
	}
	
	private void StarHoming()
	{
		// Shows every earned star with its tweens stopped. Indices 0 to 2 are always moved to
		// fixed positions, even if fewer stars were earned.
		for (int i = 0; i < UIManager.oneLevelStarNum[waveNum-1]; i++ )
		{
			starSprite[i].enabled = true;
			starTP[i].enabled = false;
			starS[i].enabled = false;
		}
		starSprite[0].transform.localPosition = new Vector3(-86.5f, -41.0f, 0.0f);
		starSprite[1].transform.localPosition = new Vector3(1.5f, -41.0f, 0.0f);
		starSprite[2].transform.localPosition = new Vector3(97.0f, -41.0f, 0.0f);
	}

	public void closeShopCallback(){
		if(fromFlag==1){
			//来自升级界面
			return;
		}
        // Wave 50 skips the star check. Below it, the next wave needs at least one star on the
        // current wave; otherwise panel[1] replaces panel[0] and the next-wave button is hidden.
        if (NPCManager.currentWaveNum == 50)
        {
            // Starts the next-wave tween only when neither the restart nor the next-wave tween is
            // already running.
            if (!gameOverTP[0].enabled && !gameOverTP[2].enabled)
            {
                gameOverTP[2].enabled = true;
                StarHoming();
                gameOverState = "NextWave";
            }
        }
        else if (UIManager.levelStarNum[NPCManager.currentWaveNum - 1] > 0)
        {
            if (!gameOverTP[0].enabled && !gameOverTP[2].enabled)
            {
                gameOverTP[2].enabled = true;
                StarHoming();
                gameOverState = "NextWave";
            }
        }
        else
        {
            NGUITools.SetActive(panel[0], false);
            NGUITools.SetActive(panel[1], true);
            NGUITools.SetActive(nextWaveButton, false);
        }
	}
	
	private void PausePanel(GameObject obj)
	{
		// Dispatches on the clicked object's name.
		if(obj.name == "MainMenu")
		{
			if (!gameOverTP[1].enabled&&!gameOverTP[0].enabled)
			{
				gameOverTP[1].enabled = true;
				gameOverState = "mainMenu";
			}
			
		}else if(obj.name == "Strongger"){
			fromFlag = 1;
			UIManager.UIMANAGER.SendMessage("ShowStrengthen", gameObject);
			// The panel is deactivated rather than destroyed, and fromFlag records which button
			// was used.
			gameObject.active = false;
		}else if(obj.name == "Restart")
		{
			if (!gameOverTP[0].enabled)
			{
				// Toggle flips the tween's direction before it is enabled.
				gameOverTP[0].Toggle();
				gameOverTP[0].enabled = true;
				gameOverState = "Restart";
			}
		}else if(obj.name == "NextWave")
		{
			fromFlag = 2;
			
			// With full attributes the strengthen screen is skipped and the next-wave check runs
			// at once.
			if(UIManager.isFullAtr()){
				closeShopCallback();
			}else{
				UIManager.UIMANAGER.SendMessage("ShowStrengthen", gameObject);
				gameObject.active = false;
			}
		}

	}
	
	private void CloseGameOver(){
		PlayerManager.Invincible = false;
		UIManager.shieldProp = 0;
		// After a win on wave 1 without the isVersion flag, the purchase prompt takes over and the
		// stored state is ignored.
		if(NPCManager.currentWaveNum==1 && PlayerPrefs.GetInt("isVersion",0)==0 && UIManager.gameState == UIManager.GameState.GameWin){
			buyVersionTip();
			return;
		}

		if(gameOverState == "mainMenu")
		{
			StartCoroutine(ReturnLevelSelect());
		}else if(gameOverState=="Restart"){
			StartCoroutine(Restart());
		}else if(gameOverState=="NextWave"){
			// At wave 50 or above the panel returns to the main menu instead of advancing.
			if(NPCManager.currentWaveNum >= 50){
				StartCoroutine(ReturnMainMenu());
				return;
			}
			// Indexing with currentWaveNum, not minus one, unlocks the following wave before
			// nextWave increments the counter.
			UIManager.level[NPCManager.currentWaveNum] = 1;
			UIManager.SaveData();
			nextWave();
		}else if(UIManager.gameState == UIManager.GameState.GameWin){
			ShowStar();
		}

	}

	private void nextWave(){
		// The counter is incremented before the game scene is shown. Time scale and game state are
		// then reset, HP is restored, and the panel destroys itself.
		NPCManager.currentWaveNum++;

		UIManager.UIMANAGER.SendMessage ("ShowMask", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowGameScene", gameObject, SendMessageOptions.RequireReceiver);

		NPCManager.enemyState = NPCManager.EnemyState.NPCUnits;
		Time.timeScale = 1.0f;
		UIManager.gameState = UIManager.GameState.run;
		PlayerManager.AddHP(100);

		NGUITools.Destroy(gameObject);
	}

	private void buyVersionTip(){
		gameObject.SetActiveRecursively(false);
		Debug.Log ("BuyGame");
		PaymentUtils.self.showPaymentTips ("1",onBuyVersionPayResult);
	}

	private void onBuyVersionPayResult(int result){
		// Code 999 unlocks level[1] and returns to level select. Code 1 grants 400 gold and 2
		// bombs, sets isVersion and rebuilds the panel as a win. Any code other than -1 acts like
		// 999, and -1 does nothing.
		if (result == 999) {
			UIManager.level[1] = 1;
			UIManager.SaveData();
			if(!gameObject.active){
				gameObject.SetActiveRecursively(true);
			}
			StartCoroutine(ReturnLevelSelect());
			UIManager.UIMANAGER.SendMessage("hidePaymentTips");
		}else if (result == 1) {
			PlayerManager.AddGold(400);
			PlayerManager.BoomNum += 2;
			PlayerPrefs.SetInt("isVersion",1);
			UIManager.level[1] = 1;
			UIManager.SaveData();
			UIManager.gameState = UIManager.GameState.GameWin;
			gameObject.SetActiveRecursively(true);
			initGameOver();
		}else {
			if(result!=-1){
				UIManager.level[1] = 1;
				UIManager.SaveData();
				gameObject.SetActiveRecursively(true);
				StartCoroutine(ReturnLevelSelect());
				UIManager.UIMANAGER.SendMessage("hidePaymentTips");
			}
		}
	}
	
	IEnumerator ReturnLevelSelect()
	{
		// Loads scene 2, like ReturnMainMenu; the two differ only in the last UI message.
		async = Application.LoadLevelAsync(2);
		yield return async;
		
		Time.timeScale = 1.0f;
		UIManager.UIMANAGER.SendMessage ("ShowMask", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("CloseGameScene", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowBackGround", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowLevel", gameObject, SendMessageOptions.RequireReceiver);

		NGUITools.Destroy(gameObject);
	}

	IEnumerator ReturnMainMenu()
	{
		async = Application.LoadLevelAsync(2);
		yield return async;
		
		Time.timeScale = 1.0f;
		UIManager.UIMANAGER.SendMessage ("ShowMask", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("CloseGameScene", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowBackGround", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowMainMenu", gameObject, SendMessageOptions.RequireReceiver);
		
		NGUITools.Destroy(gameObject);
	}
	
	IEnumerator Restart()
	{
		// Reloads scene 1 and sets the game state back to run before showing the game scene.
		async = Application.LoadLevelAsync(1);
		yield return async;
		
		UIManager.gameState = UIManager.GameState.run;
		Time.timeScale = 1.0f;
		UIManager.UIMANAGER.SendMessage ("ShowMask", gameObject, SendMessageOptions.RequireReceiver);
		UIManager.UIMANAGER.SendMessage ("ShowGameScene", gameObject, SendMessageOptions.RequireReceiver);

		NGUITools.Destroy(gameObject);
	}
}
