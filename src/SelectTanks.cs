/*
 * Drives a three-page tank picker. The PageLeft and PageRight buttons step currentTankPage between
 * 0 and 2. ChangeTank then refreshes the arrows, page dots and labels, slides the old model out
 * and the new one in, and calls ChangeUnlock. ChangeUnlock stores the page in
 * PlayerManager.currentTank and enables or greys the enter button from UIManager.tank. Update
 * spins the shown model, while OnEnable and OnDisable switch every tank model on or off along with
 * this panel.
 */
using UnityEngine;

public class SelectTanks : MonoBehaviour {

    public BoxCollider[] tankPageCollider;
    public UISprite[] tankPageSprite;
    public UISprite[] tankPage;

    public UISprite PCTank;

    /// <summary>
    /// names and explains are indexed directly by currentTankPage, so each needs at least three
    /// entries to cover pages 0 to 2.
    /// </summary>
    private string[] names = new string[]{"红色风暴","蓝色飓风","霸天虎"};
    private string[] explains = new string[]{"绚丽的炮火如战场的舞蹈","冷酷无情、横扫沙场","全满属性、霸气十足"};

    public BoxCollider enterBox;
    public UISprite enterBG;
    public UILabel enterLabel;
    public GameObject[] lockLabel;

    private int currentTankPage;
    public GameObject strongger;

    public GameObject[] tanks;
    private GameObject curTank;

    private bool change;

    public UILabel tankName;
    public UILabel tankExplain;

	void Start () {
        ChangeTank();
	}

    private void ChangeTank()
    {
        // At the last page (2), element 1 is disabled and dimmed to 0.3 alpha. At the first page
        // (0), element 0 is.
        if (currentTankPage == 2)
        {
            tankPageCollider[1].enabled = false;
            tankPageSprite[1].color = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            tankPageCollider[1].enabled = true;
            tankPageSprite[1].color = new Color(1f, 1f, 1f, 1f);
        }

        if (currentTankPage == 0)
        {
            tankPageCollider[0].enabled = false;
            tankPageSprite[0].color = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            tankPageCollider[0].enabled = true;
            tankPageSprite[0].color = new Color(1f, 1f, 1f, 1f);
        }

        // Only the dot at the current page uses the 02 sprite. For example, on page 1 the dots
        // read 01, 02, 01.
        for (int i = 0; i < tankPage.Length; i++)
        {
            if (i == currentTankPage)
            {
                tankPage[i].spriteName = "UI_PageNumber02";
            }
            else
            {
                tankPage[i].spriteName = "UI_PageNumber01";
            }
        }

        tankName.text = names[currentTankPage];
        tankExplain.text = explains[currentTankPage];

        Vector3 pos = Vector3.zero;
        // curTank is null on the first call from Start, so nothing slides out then. Later, the
        // previous model tweens to 1.3 screen widths left of centre.
        if (curTank)
        {
            pos = curTank.transform.localPosition;
            iTween.MoveTo(curTank,iTween.Hash(
                "position",new Vector3(-Screen.width * 1.3f,pos.y,pos.z),
                "time",0.5f,
                "isLocal",true
                ));
        }

        // The new model jumps to 1.3 screen widths on the right, keeping its y and z, then tweens
        // to local x -110 over 0.5 s. With an 800-pixel screen it starts at x = 1040.
        curTank = tanks[currentTankPage];
        pos = curTank.transform.localPosition;
        curTank.transform.localPosition = new Vector3(Screen.width * 1.3f,pos.y,pos.z);

        iTween.MoveTo(curTank,iTween.Hash(
                "position",new Vector3(-110,pos.y,pos.z),
                "time",0.5f,
                "isLocal",true
                ));

        // This runs on every page turn, so browsing alone overwrites PlayerManager.currentTank,
        // even for a locked tank.
        ChangeUnlock();
    }

    void Update()
    {
        if (curTank)
        {
            // Spins at 120 degrees per second around local z, independent of frame rate.
            curTank.transform.Rotate(new Vector3(0, 0, 120f * Time.deltaTime));
        }
    }

    private void SelectTank(GameObject obj)
    {
        if (obj.name == "PageLeft")
        {
            // Clamps at the ends. PageLeft on page 0 stays on 0 but still calls ChangeTank.
            if (currentTankPage > 0)
            {
                currentTankPage -= 1;
            }
            ChangeTank();
        }
        else if (obj.name == "PageRight")
        {
            if (currentTankPage < 2)
            {
                currentTankPage += 1;
            }
            ChangeTank();
        }
    }
    public void resieveMsg() { }

    public void closeShopCallback()
    {
        // The strengthen button shows only when the wave number is not 1 and UIManager.isFullAtr
        // is false.
        strongger.SetActiveRecursively(NPCManager.currentWaveNum != 1&&!UIManager.isFullAtr());
    }


    public void BuyTankSuccess()
    {
        // Buying tank 2 also sends UpAllAttribute with 10. DontRequireReceiver means no error if
        // nothing handles it.
        if (PlayerManager.currentTank == 2)
            UIManager.UIMANAGER.SendMessage("UpAllAttribute", 10, SendMessageOptions.DontRequireReceiver);
        ChangeUnlock();
    }

    private void ChangeUnlock()
    {
        PlayerManager.currentTank = currentTankPage;
        // A value of 1 in UIManager.tank marks the tank as owned. Any other value shows the lock
        // labels, disables the enter collider, halves its alpha and hides strongger.
        if (UIManager.tank[currentTankPage] == 1)
        {
            for (int i = 0; i < lockLabel.Length; i++)
            {
                NGUITools.SetActive(lockLabel[i], false);
            }
            enterBox.enabled = true;
            enterBG.alpha = 1;
            enterLabel.alpha = 1;
            strongger.SetActiveRecursively(NPCManager.currentWaveNum != 1&&!UIManager.isFullAtr());
        }
        else
        {
            for (int i = 0; i < lockLabel.Length; i++)
            {
                NGUITools.SetActive(lockLabel[i], true);
                
            }
            enterBox.enabled = false;
            enterBG.alpha = 0.5f;
            enterLabel.alpha = 0.5f;
            strongger.SetActiveRecursively(false); 
        }
    }

    public void OnStronggerClick()
    {
        // Passes this object to ShowStrengthen and then deactivates it, which triggers OnDisable
        // and hides the tank models.
        UIManager.UIMANAGER.SendMessage("ShowStrengthen", gameObject);
        gameObject.active = false;
    }

    private void OnEnable()
    {
        // The models are switched with the panel, and null entries in tanks are skipped.
        foreach (var item in tanks)
        {
            if (item)
            {
                item.SetActiveRecursively(true);
            }
        }
    }

    private void OnDisable()
    {
        foreach (var item in tanks)
        {
            if (item)
            {
                item.SetActiveRecursively(false);
            }
        }
    }
}
