/*
 * Shows loading progress while scene 1 loads asynchronously, stretching LoadBar, then swaps the
 * two loadEnter elements. When loading ends, it either asks UIManager to show the strengthen
 * screen or calls closeShopCallback directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loading : MonoBehaviour {

    public GameObject enter;
    public GameObject Invicinble;
    public Transform[] loadEnter;

    public Transform LoadBar;
    AsyncOperation async;

    // Use this for initialization
    void Start()
    {
        Invicinble.SetActiveRecursively(false);
        if (UIManager.EndlessMode){
            Invicinble.SetActiveRecursively(false);
            if (enter) {

                enter.GetComponent<UIAnchor>().relativeOffset.y = 0.215f;
            }
        }
        loadEnter[1].localScale = new Vector3(0,0,0);
        loadEnter[0].localScale = new Vector3(1, 1, 1);
        StartCoroutine(Load());
    }

    public void OnInvicinbleClick()
    {
        UIManager.UIMANAGER.SendMessage("onInvincibleClick");
        Invoke("checkBuy", 0.5f);
    }

    /// <summary>
    /// Runs 0.5 s after the click. It dims the button and removes its collider once Invincible or
    /// endless mode is set.
    /// </summary>
    void checkBuy()
    {
        if (PlayerManager.Invincible || UIManager.EndlessMode){
            Invicinble.GetComponent<BoxCollider>().enabled = false;
            UISprite sp = Invicinble.GetComponentInChildren<UISprite>();
            UILabel lb = Invicinble.GetComponentInChildren<UILabel>();
            sp.alpha = 0.5f;
            lb.alpha = 0.5f;
        }
    }

    public void closeShopCallback()
    {
        UIManager.UIMANAGER.SendMessage("ShowGameScene");
        UIManager.UIMANAGER.SendMessage("CloseLoading");
    }

    IEnumerator Load()
    {
        async = Application.LoadLevelAsync(1);
        yield return async;
        loadEnter[0].localScale = new Vector3(0, 0, 0);
        loadEnter[1].localScale = new Vector3(1, 1, 1);
        // The strengthen screen is skipped on wave 1 or when isFullAtr() is true.
        if (NPCManager.currentWaveNum != 1 && !UIManager.isFullAtr())
        {
            UIManager.UIMANAGER.SendMessage("ShowStrengthen", gameObject);
        }else{
            closeShopCallback();
        }
    }

    void OnDestroy()
    {
        this.CancelInvoke();
        async = null;
    }

    // Update is called once per frame
    void Update()
    {
        // The width runs from 0 to 502. StartCoroutine runs Load up to its first yield, so async
        // is set before the first Update.
        LoadBar.localScale = new Vector3(async.progress * 502, 41, 0);
    }
}
