/*
 * Sets up the main menu. With the intro enabled, the child TweenScales and the animation play;
 * otherwise scaleTrans elements snap to full scale. checkMoreGame then hides and positions the
 * buttons, and Escape asks UIManager for the quit dialog.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    
    TweenScale[] scale;
    public Transform[] scaleTrans;
    public GameObject enter;
    public GameObject moreGame;

    public GameObject endlessTip;
    public GameObject endless;

    public GameObject childMenu;
    bool isShow = false;

	// Use this for initialization
	void Start () {
        if (UIManager.PlayIntroCinematic)
        {
            scale = transform.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < scale.Length; i++)
            {
                scale[i].enabled = true;
            }
            if (animation != null)
            {
                animation.Play();
            }
        }
        else
        {
            for (int i = 0; i < scaleTrans.Length; i++)
            {
                scaleTrans[i].localScale = Vector3.one;
            }
        }
        hideEndlessTip();
        checkMoreGame();
	}

    /// <summary>
    /// Both flags are local and false, so the result is fixed: moreGame and endless are hidden. The
    /// x offset on enter is first set to 0.25 and then ends at 0 in the last block.
    /// </summary>
    void checkMoreGame(){
        bool isOpenMoreGame = false;
        bool isOpenEndless = false;

        if (moreGame){
            moreGame.SetActiveRecursively(isOpenMoreGame);
        }

        if (!isOpenMoreGame)
        {
            if (enter){
                enter.GetComponent<UIAnchor>().relativeOffset.x = 0.25f;
            }
            if (endless){
                endless.GetComponent<UIAnchor>().relativeOffset.x = -0.15f;
            }
        }

        if (endless){
            endless.SetActiveRecursively(isOpenEndless);
        }

        if (!isOpenEndless)
        {
            float offsetX = 0f;
            // start game
            if (isOpenMoreGame)
            {
                if (moreGame){
                    moreGame.GetComponent<UIAnchor>().relativeOffset.x = -0.15f;
                }
                offsetX = 0.25f;
            }else{
                offsetX = 0f;
            }
            if (enter){
                enter.GetComponent<UIAnchor>().relativeOffset.x = offsetX;
            }
        }
    }


    /// <summary>
    /// isShow starts false, so the first call opens the menu by tweening y scale to 1 over 0.1 s.
    /// The next call tweens it back to 0.
    /// </summary>
    public void changeChildMenu()
    {
        if (isShow)
        {
            TweenScale.Begin(childMenu, 0.1f, new Vector3(1, 0, 1));
        }else
        {
            TweenScale.Begin(childMenu, 0.1f, new Vector3(1, 1, 1));
        }
        isShow = !isShow;
    }


    private void showEndless()
    {
        
        endless.SetActiveRecursively(true);
    }
    private void hideEndless()
    {
        if (endless){
            endless.SetActiveRecursively(false);
        }
    }
    private void showEndlessTip()
    {
        if (endlessTip){
            endlessTip.SetActiveRecursively(true);
        }
    }
    private void hideEndlessTip()
    {
        if (endlessTip){
            endlessTip.SetActiveRecursively(false);
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.UIMANAGER.SendMessage("ShowQuit");
        }
    }
}
