/*
 * Shows one tip label chosen by the type string set on the component. Each recognised value
 * enables one of tipLabel's eight entries, and an unrecognised value enables none.
 */
using UnityEngine;

public class UnlockTip : MonoBehaviour {

	public UILabel[] tipLabel;

	// Use this for initialization
	public string type;
	void Start () {
		if(type=="UnlockTank") tipLabel[0].enabled=true;
		else if(type=="GetGold") tipLabel[1].enabled=true;
		else if(type=="Resurrection") tipLabel[2].enabled=true;
		else if(type=="GetSkill") tipLabel[3].enabled=true;
		else if(type=="GetLevel") tipLabel[4].enabled=true;
		else if(type=="GetDoubleGold") tipLabel[5].enabled=true;
		else if(type=="Invincible") tipLabel[6].enabled=true;
		else if(type=="BasicTreasure") tipLabel[7].enabled=true;
	}
}
