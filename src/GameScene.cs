/*
 * Battle HUD panel that keeps a static handle to itself, shows the player's bomb count, and hides
 * the shop button once every attribute of the current tank is at level 10.
 */
using UnityEngine;

/// <summary>
/// 游戏中界面
/// </summary>
public class GameScene : MonoBehaviour {
	public static GameScene instrance;
	public UILabel boomLabel;
	public GameObject shopButton;

	void Awake () {
		instrance = this;
	}

	void Start () {
		// Adding zero only refreshes the label from the stored count.
		addBoom(0);
		checkIsShowShop();
	}

	public void addBoom (int num) {
		PlayerManager.BoomNum += num;
		boomLabel.text = PlayerManager.BoomNum.ToString();
	}

	//属性未满级时显示商店按钮
	public void checkIsShowShop () {
		NGUITools.SetActive(shopButton, !UIManager.isFullAtr());
	}

	public void StartLowLifeTip () {
		PlayerManager.isDeathTip = true;
	}

	public void StopLowLifeTip () {
		PlayerManager.isDeathTip = false;
	}
}
