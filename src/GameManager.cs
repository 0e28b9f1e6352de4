/*
 * Maps a level number to a game mode and its per-level settings, stored in static fields that
 * other code reads. selectLevel classifies the level with getLevelType, then picks a 1-based tier
 * with getLevelScale. The tier indexes the survive-time, bomb-count or NPC-layout table.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static string DEMO_MODE = "demoMode";
    public static string NORMAL_MODE = "normalMode";
    public static string TIME_SURVIVE_MODE = "timeSurviveMode";
    public static string REMOVE_BOOM_MODE = "removeBoomMode";
    public static string NO_HURT_MODE = "noHurtMode";

    public static string TIME_SURVIVE_TIP = "撑到倒计时结束";
    public static string REMOVE_BOOM_TIP = "60秒拆完炸弹";
    public static string NO_HURT_TIP = "无伤杀死全部敌军";
    public static string NORMAL_TIP = "摧毁所有坦克";

    public static string gameMode = string.Empty;
    private float[] surviveTimes = new float[] { 60f, 65f, 70f, 80f, 90f };
    private int[] boomNums = new int[] { 5, 6, 7, 8, 10 };
    private int[] noHurtLevels = new int[] { 1, 2, 3, 4, 5 };

    /// <summary>
    /// Per-tier NPC counts for no-hurt mode, filled in Awake; the fifth row has six entries rather
    /// than five.
    /// </summary>
    private int[][] noHurtNPCs = new int[5][];
    public static int[] curLevelNPCs;
    public static int curLevelNPCNum;
    public static int boomNum;
    public static float surviveTime;
    public static int noHurtLevel;
    public static GameManager instance;
    void Awake()
    {
        noHurtNPCs[0] = new int[] { 1, 1, 1, 1, 1 };
        noHurtNPCs[1] = new int[] { 1, 1, 1, 1, 2 };
        noHurtNPCs[2] = new int[] { 1, 1, 1, 2, 2 };
        noHurtNPCs[3] = new int[] { 2, 2, 2, 2, 2 };
        noHurtNPCs[4] = new int[] { 1, 2, 3, 4, 5, 5 };

        instance = this;
    }

    /// <summary>
    /// E.g. level 12: 12/4=3 and 3%3=0 give type 2, and (3+2)/3=1 gives tier 1. So curLevelNPCs
    /// becomes {1,1,1,1,1} and curLevelNPCNum sums to 5.
    /// </summary>
    public void selectLevel(int l)
    {
        int t = getLevelType(l);
        int lev = getLevelScale(l);
        if (t == 1)
        {
            gameMode = DEMO_MODE;
        }
        else if (t == 2)
        {
            gameMode = NO_HURT_MODE;
            // The tables hold five entries indexed by lev-1, so lev is expected in 1..5.
            curLevelNPCs = noHurtNPCs[lev - 1];
            curLevelNPCNum = 0;
            foreach (int num in curLevelNPCs)
            {
                curLevelNPCNum += num;
            }
        }
        else if (t == 3)
        {

            gameMode = TIME_SURVIVE_MODE;
            surviveTime = surviveTimes[lev - 1];
        }
        else if (t == 4)
        {
            gameMode = REMOVE_BOOM_MODE;
            boomNum = boomNums[lev - 1];
        }
        else
        {
            gameMode = NORMAL_MODE;
        }
    }

    /// <summary>
    /// For multiples of 4 up to 44, x=l/4 and (x+2)/3 group x into threes: x 1–3 give 1, 4–6 give
    /// 2, 7–9 give 3, and 10–11 give 4. Above 44, level 47 gives 4 and any other gives 5. All
    /// remaining levels get 1.
    /// </summary>
    private int getLevelScale(int l)
    {
        if (l <= 44)
        {
            int mod = l % 4;
            if (mod == 0)
            {
                int x = l / 4;
                int scale = (x + 2) / 3;
                return scale;
            }
        }
        else
        {
            if (l == 47)
            {
                return 4;
            }
            else
            {
                return 5;
            }
        }
        return 1;
    }

    /// <summary>
    /// Returns 1 demo, 2 no-hurt, 3 time survive, 4 bomb removal, 0 normal. For multiples of 4 up
    /// to 44, x%3 cycles, so level 4 is survive, 8 is bomb and 12 is no-hurt. Above 44, levels 47
    /// and 50 are no-hurt, 48 is survive and 49 is bomb.
    /// </summary>
    private int getLevelType(int l)
    {
        if (l == 1)
        {
            return 1;
        }
        else if (l <= 44)
        {
            int mod = l % 4;
            if (mod == 0)
            {
                int x = l / 4;
                int modNum = x % 3;
                if (modNum == 1)
                {
                    return 3;
                }
                else if (modNum == 2)
                {
                    return 4;
                }
                else if (modNum == 0)
                {
                    return 2;
                }
            }
        }
        else
        {
            if (l == 47)
            {
                return 2;
            }
            else if (l == 48)
            {
                return 3;
            }
            else if (l == 49)
            {
                return 4;
            }
            else if (l == 50)
            {
                return 2;
            }
        }

        return 0;
    }

    void OnDisable()
    {
        Destroy(gameObject);
        Destroy(this);
    }

	// Use this for initialization
	void Start ()
	{
        
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
