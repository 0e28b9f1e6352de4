/*
 * Runs the in-game pause panel. It syncs the volume sliders, enables or dims the double-gold and
 * invincible buy buttons from PlayerManager state, and marks UIManager as in-shop while the panel
 * is enabled. A button click stores its choice in pauseState and starts the panel's tween.
 * CloseGamePause later acts on that choice: it resumes the game, shows quit or help, or loads
 * scene 2 and rebuilds the level-select screen.
 */
using UnityEngine;
using System.Collections;

public class GamePause : MonoBehaviour {
	public TweenPosition pauseTP;
	public UISlider[] pauseMusicSlider;
	private string pauseState;
	private AsyncOperation async;

	public UILabel doubelGoldLabel;
	public BoxCollider doubelGoldBox;
	public UILabel invincibleLabel;
	public BoxCollider invincibleBox;

	// Use this for initialization
	void Awake () {
		pauseMusicSlider[0].sliderValue=UIManager.MusicVulome;
		pauseMusicSlider[1].sliderValue=UIManager.SoundVulome;
	}

	void Start () {
		CheckStatu();
	}

	void OnDestroy () {
		async=null;
	}

	void OnDisable(){
		UIManager.isInShop=false;
	}

	void OnEnable(){
		CheckStatu();
		UIManager.isInShop=true;
	}

	void CheckStatu(){
		HideDoubleGold();
		HideInvincible();
	}

	void HideDoubleGold(){
		if(PlayerManager.DoubleGold){
			doubelGoldLabel.alpha=0.5f;
			doubelGoldBox.enabled=false;
		}else{
			doubelGoldLabel.alpha=1;
			doubelGoldBox.enabled=true;
		}
	}

	void HideInvincible(){
		// Invincibility can't be bought in endless mode, even when the player doesn't already have
		// it.
		if(PlayerManager.Invincible||UIManager.EndlessMode){
			invincibleLabel.alpha=0.5f;
			invincibleBox.enabled=false;
		}else{
			invincibleLabel.alpha=1;
			invincibleBox.enabled=true;
		}
	}

	public void buyBuffer(GameObject obj){
		CancelInvoke("checkBuy");
		// Cancelling first keeps repeated clicks from stacking repeats. The 0.3-second re-check
		// then updates the buttons after UIManager handles the purchase, and it keeps running
		// until the Close branch cancels it.
		InvokeRepeating("checkBuy",0.0f,0.3f);
		if(obj.name=="DoubleGold"){
			UIManager.UIMANAGER.SendMessage("onDoubleGoldClick");
		}else if(obj.name=="Invicinble"){
			UIManager.UIMANAGER.SendMessage("onInvincibleClick");
		}
	}
	void checkBuy(){
		CheckStatu();
	}

	void PausePanel (GameObject obj) {
		if (obj.name == "Close") {
			pauseState="Close";
		} else if (obj.name == "Quit") {
			pauseState="Quit";
		} else if (obj.name == "MainMenu") {
			pauseState="MainMenu";
		}else if (obj.name == "Help") {
			pauseState="Help";
		}
		// The tween only starts if it is idle, so a second click during the animation changes
		// pauseState but not the animation.
		if (!pauseTP.enabled) {
			pauseTP.Toggle ();
			pauseTP.enabled = true;
		}
	}
	
	void CloseGamePause () {
		if(pauseState=="Close"){
			CancelInvoke();
			UIManager.UIMANAGER.SendMessage("ClosePause",SendMessageOptions.DontRequireReceiver);
		}else if(pauseState=="Quit"){
			UIManager.UIMANAGER.SendMessage("ShowQuit");
		}else if(pauseState=="MainMenu"){
			StartCoroutine(ReturnLevelSelect());
		}else if(pauseState=="Help"){
			UIManager.UIMANAGER.SendMessage("ShowHelp",gameObject,SendMessageOptions.DontRequireReceiver);
			NGUITools.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Waits for scene 2 to finish loading before restoring normal time and asking UIManager to
	/// rebuild the level-select screen. The panel is destroyed last because destroying it stops
	/// this coroutine.
	/// </summary>
	IEnumerator ReturnLevelSelect(){
		async=Application.LoadLevelAsync(2);
		yield return async;
		Time.timeScale=1;
		UIManager.UIMANAGER.SendMessage("ShowMask",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("CloseGameScene",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("ShowBackGround",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("ShowLevel",gameObject,SendMessageOptions.DontRequireReceiver);
		NGUITools.Destroy(gameObject);
	}

	IEnumerator ReturnMainMenu () {
		async = Application.LoadLevelAsync (2);
		yield return async;
		NGUITools.Destroy (gameObject);
		Time.timeScale=1;
		UIManager.UIMANAGER.SendMessage("ShowMask",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("CloseGameScene",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("ShowBackGround",gameObject,SendMessageOptions.DontRequireReceiver);
		UIManager.UIMANAGER.SendMessage("ShowMainMenu",gameObject,SendMessageOptions.DontRequireReceiver);
	}
}
