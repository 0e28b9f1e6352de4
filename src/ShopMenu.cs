/*
 * Greys out and disables the double-gold and invincibility buttons once those effects are already
 * active. The buttons are rechecked on Start, on every enable and before a tip is shown. showTips
 * opens the tip popup and passes its text through a setTip message.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour {
    public UILabel doubelGoldLabel;
    public BoxCollider doubelGoldBox;
    public UILabel invincibleLabel;
    public BoxCollider invincibleBox;
    public GameObject shopTip;

	// Use this for initialization
	void Start () {
        CheckStatu();
        // shopTip is null-checked here but not in showTips.
        if (shopTip)
            shopTip.SetActiveRecursively(false);
	}

    void CheckStatu()
    {
        HideDoubleGold();
        HideInvincible();
    }

    void OnEnable()
    {
        CheckStatu();
    }

    void HideDoubleGold()
    {
        if (PlayerManager.DoubleGold)
        {
            doubelGoldLabel.alpha = 0.5f;
            doubelGoldBox.enabled = false;
        }
        else
        {
            doubelGoldLabel.alpha = 1;
            doubelGoldBox.enabled = true;
        }
    }

    void HideInvincible()
    {
        // Endless mode blocks invincibility even when PlayerManager.Invincible is false.
        if (PlayerManager.Invincible || UIManager.EndlessMode)
        {
            invincibleLabel.alpha = 0.5f;
            invincibleBox.enabled = false;
        }
        else
        {
            invincibleLabel.alpha = 1;
            invincibleBox.enabled = true;
        }
    }

    public void showTips(string tips)
    {
        CheckStatu();
        shopTip.SetActiveRecursively(true);
        // The popup is activated before setTip is sent, so the text is set on an active object.
        shopTip.SendMessage("setTip",tips);
    }

  
}
