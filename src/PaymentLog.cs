/*
 * Writes level results and charge points as Debug.Log lines tagged with the current wave number.
 * UIManager.ShowGameScene sets time to the level's start.
 */
using UnityEngine;

/// <summary>
/// 关卡和计费统计，每条记录写一行日志
/// </summary>
public class PaymentLog : MonoBehaviour {
	public static PaymentLog instance;
	public float time;	//关卡开始时间，结算后为游戏秒数
	public int isComplete;

	void Awake () {
		instance = this;
	}

	public void SubmitLevelJudge () {
		Debug.Log("LevelJudge level=" + NPCManager.currentWaveNum + " complete=" + isComplete + " time=" + time);
	}

	public void LogChargePoint (int chargeIndex) {
		Debug.Log("ChargePoint level=" + NPCManager.currentWaveNum + " charge=" + chargeIndex);
	}
}
