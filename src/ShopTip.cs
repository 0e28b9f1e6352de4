using UnityEngine;

public class ShopTip : MonoBehaviour {
    public UILabel tipsLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void onCloseClick()
    {
        gameObject.SetActiveRecursively(false);
    }

    void setTip(string tips)
    {
        tipsLabel.text = tips;
    }
}
