/*
 * Tracks a consecutive-day login streak in UIManager's static fields and pays gold for the current
 * day. Start updates the streak, and the ReceiveRewards coroutine grants the amount and then
 * closes the panel through UIManager.
 */
using UnityEngine;
using System.Collections;
using System;

public class DayLogIn : MonoBehaviour {
	public Transform backSprite;
	public UISprite[] reward;
	public GameObject getSuccess;

	public UILabel rewardLabel;
	public UISlicedSprite rewardSprite;
	public BoxCollider rewardBox;
	public UILabel tipLabel;

	private int[] Rewards = new int[]{150,200,250,350,500};
	// Use this for initialization
	void Start () {
		NGUITools.SetActive(getSuccess, false);
		// Only a login exactly one day after the previous one extends the streak, capped at index
		// 4. Any other gap, including a second login on the same day, restarts it at 0.
		if(UIManager.preDay==UIManager.today-1){
			UIManager.dayLogIndex++;
			if(UIManager.dayLogIndex>=4) UIManager.dayLogIndex=4;
		}else{
			UIManager.dayLogIndex=0;
		}

		for(int i=0; i<UIManager.dayLogIndex; i++){
			reward[i].alpha=1;
		}
		UIManager.preDay=UIManager.today;
		// The highlight moves 138 units per streak day, starting from -274. For example, index 2
		// gives x = 2.
		backSprite.localPosition=new Vector3(-274+(UIManager.dayLogIndex*138),54,0);
	}
	IEnumerator ReceiveRewards () {
		rewardLabel.alpha=0.5f;
		rewardSprite.alpha=0.5f;
		rewardBox.enabled=false;
		NGUITools.SetActive(getSuccess, true);
		reward[UIManager.dayLogIndex].alpha=1;
		PlayerManager.AddGold(Rewards[UIManager.dayLogIndex]);
		tipLabel.text=Rewards[UIManager.dayLogIndex].ToString();
		yield return new WaitForSeconds(1.0f);
		UIManager.UIMANAGER.SendMessage("CloseDayLogIn",SendMessageOptions.DontRequireReceiver);
	}
}
