/*
 * Drives a purchase confirmation dialog. resetTipsInfo fills the label with PaymentUtils text for
 * an ID and shows only the no button. surePayment starts the charge and hides both buttons, while
 * notPayment hides the dialog and reports a cancel. When assigned, version tips replace the label
 * while they are shown.
 */
using UnityEngine;

public class PaymentTips : MonoBehaviour {
	public UILabel tipsLabel;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject versionTips;

	// Use this for initialization
	void Start () {
		// versionTips is optional, and every use checks it first.
		if(versionTips)
		{
			versionTips.SetActiveRecursively(false);
		}
		// The yes button starts hidden, and no code here shows it again.
		yesButton.SetActiveRecursively(false);
	}

	public void showVersionTips()
	{
		if(versionTips)
		{
			versionTips.SetActiveRecursively(true);
			tipsLabel.enabled=false;
		}
	}

	public void hideVersionTips()
	{
		if(versionTips)
		{
			versionTips.SetActiveRecursively(false);
			tipsLabel.enabled=true;
		}
	}

	void surePayment()
	{
		PaymentUtils.self.doCharge();
		yesButton.SetActiveRecursively(false);
		noButton.SetActiveRecursively(false);
	}

	void notPayment()
	{
		gameObject.SetActiveRecursively(false);
		PaymentUtils.self.onCancel();
	}

	public void resetTipsInfo(string index)
	{
		if(versionTips)
		{
			versionTips.SetActiveRecursively(false);
		}
		yesButton.SetActiveRecursively(false);
		noButton.SetActiveRecursively(true);
		tipsLabel.text = PaymentUtils.self.getTipsInfoByID(index);
	}
}
