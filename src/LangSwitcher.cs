/*
 * Puts textCN when UIManager.currentLang is "Chinese", else textEN, into the UILabel, or into the
 * UISprite's sprite name when there is no label. It reapplies this on every enable.
 */
using UnityEngine;

public class LangSwitcher : MonoBehaviour
{
    public string textCN;
    public string textEN;

    void OnEnable ()
    {
        Change();
    }

    public void Change ()
    {
        string text = UIManager.currentLang == "Chinese" ? textCN : textEN;
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
        else
        {
            GetComponent<UISprite>().spriteName = text;
        }
    }
}
