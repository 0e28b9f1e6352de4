/*
 * Popup with two alternative message labels; each setter clears the other label.
 */
using UnityEngine;

public class NewTips : MonoBehaviour {
    public UILabel tipLabel;
    public UILabel tipLabel2;

    public void setTips(string tip)
    {
        tipLabel2.text = string.Empty;
        tipLabel.text = tip;
    }

    public void setTips2(string tip)
    {
        tipLabel.text = string.Empty;
        tipLabel2.text = tip;
    }

    public void CloseThis()
    {
        // For charge indexes "2", "3" and "4", closing resumes the game unless the shop is open.
        if (PaymentUtils.self.curChargeindex == "4" || PaymentUtils.self.curChargeindex == "3" || PaymentUtils.self.curChargeindex == "2")
        {
            if (!UIManager.isInShop)
            {
                UIManager.gameState = UIManager.GameState.run;
            }
        }
        UIManager.isInTip = false;
        NGUITools.Destroy(gameObject);
    }
}
