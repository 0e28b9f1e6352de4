/*
 * Drives the level-select screen: 50 levels, ten per page over pages 0 to 4. Each slot has a lock,
 * a number, three stars and a highlighted background for the selected wave. The arrows call
 * ChangeWave, ChangeLevel and ChangeLevelBack in that order, so the selection moves before the
 * highlight is redrawn. Choosing an unlocked level writes it to NPCManager.currentWaveNum.
 * Unlocked level 2 first needs the "isVersion" purchase, and its result handler completes the
 * selection.
 */
using UnityEngine;

public class Levels : MonoBehaviour {

    public BoxCollider[] pageCollider;
    public UISprite[] pageSprite;
    public UISprite[] levelLock;
    public UILabel[] levelLabel;
    /// <summary>
    /// Three stars per slot: slot s uses entries 3s, 3s+1 and 3s+2.
    /// </summary>
    public UISprite[] levelStar;
    public UISprite[] levelPage;

    public UISprite[] levelBack;
    int currentLevelPage;

    public BoxCollider enterButton;
    public UISlicedSprite enderSlicedSprite;
    public UISprite enderSprite;
    public UILabel enterLabel;

    int selectLevelNum;

    // Use this for initialization
    void Start()
    {
        Init();
        ChangeLevelBack();
        ChangeLevel();
    }

    /// <summary>
    /// At the first or last page, the arrow loses its collider and dims to alpha 0.3. For level i,
    /// slot i - page*10 shows a lock when UIManager.level[i] is 0, otherwise the number i+1. Stars
    /// fill from the left up to UIManager.levelStarNum[i]. Example: page 1, i = 13 uses slot 3,
    /// label "14" and stars 9 to 11.
    /// </summary>
    void ChangeLevel()
    {
        if (currentLevelPage == 4)
        {
            pageCollider[1].enabled = false;
            pageSprite[1].color = new Color(1, 1, 1, 0.3f);
        }
        else 
        {
            pageCollider[1].enabled = true;
            pageSprite[1].color = new Color(1, 1, 1, 1);
        }

        if (currentLevelPage == 0)
        {
            pageCollider[0].enabled = false;
            pageSprite[0].color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            pageCollider[0].enabled = true;
            pageSprite[0].color = new Color(1, 1, 1, 1);
        }

        for (int i = 0; i < levelPage.Length; i++)
        {
            if (i == currentLevelPage)
            {
                levelPage[i].spriteName = "UI_PageNumber02";
            }
            else 
            {
                levelPage[i].spriteName = "UI_PageNumber01";
            }
        }

        for (int i = currentLevelPage * 10; i < currentLevelPage*10 + 10; i++)
        {
            if (UIManager.level[i] == 0)
            {
                levelLock[i - currentLevelPage * 10].enabled = true;
                levelLabel[i - currentLevelPage * 10].enabled = false;
            }
            else
            {
                levelLock[i - currentLevelPage * 10].enabled = false;
                levelLabel[i - currentLevelPage * 10].enabled = true;
                levelLabel[i - currentLevelPage * 10].text = (i+1).ToString();
            }
            if (UIManager.levelStarNum[i] == 0)
            {
                levelStar[(i - currentLevelPage * 10) * 3].spriteName  = "UI_Star01_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 1].spriteName = "UI_Star01_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 2].spriteName = "UI_Star01_Small";
            }
            else if (UIManager.levelStarNum[i] == 1)
            {
                levelStar[(i - currentLevelPage * 10) * 3].spriteName = "UI_Star02_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 1].spriteName = "UI_Star01_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 2].spriteName = "UI_Star01_Small";
            }
            else if (UIManager.levelStarNum[i] == 2)
            {
                levelStar[(i - currentLevelPage * 10) * 3].spriteName = "UI_Star02_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 1].spriteName = "UI_Star02_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 2].spriteName = "UI_Star01_Small";
            }
            else if (UIManager.levelStarNum[i] == 3)
            {
                levelStar[(i - currentLevelPage * 10) * 3].spriteName = "UI_Star02_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 1].spriteName = "UI_Star02_Small";
                levelStar[(i - currentLevelPage * 10) * 3 + 2].spriteName = "UI_Star02_Small";
            }   
        }        
    }

    void ChangeLevelBack()
    {
        for (int i = 0; i < levelBack.Length; i++)
        {
            // Slot = wave - 1 - page*10, so wave 14 on page 1 gives slot 3. For a wave on another
            // page, no slot from 0 to 9 matches.
            if (i == NPCManager.currentWaveNum - 1 - currentLevelPage * 10)
            {
                levelBack[i].spriteName = "UI_Button_RectangleBackground_White";
                levelLabel[i].transform.localScale = new Vector3(55, 55, 1);
                levelLabel[i].color = new Color(1, 1, 1);
            }
            else 
            {
                levelBack[i].spriteName = "UI_Button_RectangleBackground";
                levelLabel[i].color = new Color(1,0.7f,0.2f);
                levelLabel[i].transform.localScale = new Vector3(50, 50, 1);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Integer division maps waves 1-10 to page 0, 11-20 to page 1, and so on.
        currentLevelPage = (NPCManager.currentWaveNum - 1) / 10;
    }

    /// <summary>
    /// 改变关卡
    /// </summary>
    void ChangeWave() 
    {
        // On an unlocked page, the selection jumps to the page's first level. On a locked page the
        // previous selection is kept and the enter button is disabled.
        if (UIManager.level[currentLevelPage*10] == 1)
        {
            enterButton.enabled = true;
            enderSlicedSprite.color = new Color(1, 1, 1, 1);
            enterLabel.alpha = 1;
            NPCManager.currentWaveNum = currentLevelPage * 10 + 1;
        }
        else if (UIManager.level[currentLevelPage*10] == 0)
        {
            enterButton.enabled = false;
            enderSlicedSprite.color = new Color(1, 1, 1, 0.5f);
            enterLabel.alpha = 0.5f;
        }
    }

    /// <summary>
    /// 选择下一页上一页
    /// </summary>
    /// <param name="obj"></param>
    void SelectLevel(GameObject obj) 
    {
        if (obj.name == "PageLeft")
        {
            if (currentLevelPage > 0)
            {
                currentLevelPage--;
            }
            ChangeWave();//如果没通关的，会变灰
            ChangeLevel();
            ChangeLevelBack();
        }
        else if (obj.name == "PageRight")
        {
            if (currentLevelPage < 4)
            {
                currentLevelPage++;
            }
            ChangeWave();
            ChangeLevel();
            ChangeLevelBack();
        }
        else
        {
            // Other names must parse as slot numbers 1 to 10. Button "3" on page 2 gives level 23,
            // whose unlock flag is UIManager.level[22].
            int enterLevel = int.Parse(obj.name) + currentLevelPage * 10;
            selectLevelNum = enterLevel;
            Debug.Log("Level:"+enterLevel+"||isComplete:"+ UIManager.level[enterLevel-1]+ "||isBuyVersion:"+PlayerPrefs.GetInt("isVersion", 0));
            // selectLevelNum keeps the choice for onBuyVersionPayResult.
            if (enterLevel == 2 && UIManager.level[enterLevel-1] == 1 && PlayerPrefs.GetInt("isVersion", 0) == 0)
            {
                buyVersionTip();
                return;
            }
            if (UIManager.level[enterLevel-1] == 1)
            {
                // Reselecting the current wave returns early, and a locked level changes nothing.
                if (NPCManager.currentWaveNum == enterLevel) {
                    return;
                }
                NPCManager.currentWaveNum = enterLevel;
                ChangeLevelBack();
            }
        }
    }

    private void buyVersionTip()
    {
        Debug.Log("BuyGame");

        PaymentUtils.self.showPaymentTips("1", onBuyVersionPayResult);
    }

    void onBuyVersionPayResult( int result )
    {
        // Result 1 grants 400 gold and 2 BoomNum, saves, sets "isVersion" to 1 and applies the
        // stored level. Result -1 does nothing, and every other code hides the payment tips.
        if(result == 999)
        {
            UIManager.UIMANAGER.SendMessage("hidePaymentTips");
        }else
        if(result == 1)
        {
            PlayerManager.AddGold(400);
            PlayerManager.BoomNum += 2;
            UIManager.SaveData();
            PlayerPrefs.SetInt("isVersion", 1);

            NPCManager.currentWaveNum = selectLevelNum;
            ChangeLevelBack();

            Debug.Log("buySuccessful" + PlayerPrefs.GetInt("isVersion", 0));
        }
        else if(result == -1)
        {
        }else
        {
            UIManager.UIMANAGER.SendMessage("hidePaymentTips");
        }
    }

}
