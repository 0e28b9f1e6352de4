using UnityEngine;

public class PubPicture : MonoBehaviour {
    public UISprite pubPic;

    public void OnPicClick()
    {
        PaymentUtils.self.doCharge();
        NGUITools.Destroy(gameObject);
    }
    
    public void showSp(string i)
    {
        pubPic.spriteName = i;
    }


    public void OnCloseClick()
    {
        PaymentUtils.self.onCancel();
        NGUITools.Destroy(gameObject);
    }

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
