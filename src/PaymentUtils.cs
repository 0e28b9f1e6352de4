/*
 * Drives one purchase flow at a time: a caller passes a charge index and a callback, both are
 * stored, and the game state switches to Buy. Indexes "4", "8" and "1" ask the UI manager to show
 * a prompt picture, and any other index starts the charge at once. After doCharge, the result is
 * polled on a repeating invoke, and every polled result goes to the stored callback. A success
 * also hides the prompt and logs the charge point. Because the index and callback are instance
 * fields, each new call replaces the previous charge.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentUtils : MonoBehaviour
{
    public static PaymentUtils self;
    public delegate void CallBackFunc(int result);
    public CallBackFunc callbackFunc;
    private static Dictionary<string, int> winChancesA;
    private static Dictionary<string, int> winChancesB;

    /// <summary>
    /// Maps a prompt id to its display text. Suffixed ids such as "2_ok" or "4_3" hold the result
    /// message for their base id, negative ids hold sending and failure notices, and any unknown id
    /// yields an empty string.
    /// </summary>
    public string getTipsInfoByID(string id)
    {
        switch(id){
            case "1":
                return "试玩关卡已经结束，是否激活游戏？";
            case "1_ok":
                return "游戏激活成功！";
            case "2":
                return "是否购买关卡无敌？";
            case "2_ok":
                return "购买成功，本关卡无敌！";
            case "3":
                return "是否购买永久双倍金币？";
            case "3_ok":
                return "购买成功，获得金币速度加倍！";
            case "4":
                return "是否购买超级宝箱？";
            case "4_1":
                return "恭喜获得护甲防御满级！";
            case "4_2":
                return "恭喜获得火力强度满级！";
            case "4_3":
                return "恭喜获得移动速度满级！";
            case "4_4":
                return "恭喜获得攻击速度满级！";
            case "4_5":
                return "恭喜获得炮塔转速满级！";
            case "4_6":
                return "恭喜获得道具吸附满级！";
            case "4_7":
                return "恭喜获得金币800！";
            case "5":
                return "是否升级所有属性至满级？";
            case "5_ok":
                return "所有属性升级至满级！";
            case "6":
                return "是否解锁坦克？";
            case "7":
                return "是否立即购买五枚导弹？";
            case "8":
                return "是否立即满血复活？";
            case "-100":
                return "发送短信中，请稍等......";
            case "-101":
                return "发送失败，是否重新发送？";
            case "-102":
                return "未购买正版前，不支持死亡复活及特殊道具的购买功能！";
        }
        return "";
    }
    public string curChargeindex="";
    void Awake()
    {
        self = this;
    }

    /// <summary>
    /// Only "10003", "10004" and "10008" are mapped; for example "10008" gives 1, and any other id
    /// gives -1.
    /// </summary>
    public int idChangeToPayment(string _id)
    {
        int result = -1;
        switch (_id)
        {
            //坦克
            case "10003":
                result = 6;
                break;
            //超级宝箱
            case "10004":
                result = 0;
                break;
            //无敌护盾
            case "10008":
                result = 1;
                break;
        }
        return result;
    }
   
    /**
    * 点击购买道具
    * @param string _chargeIndex 计费代码 
    * @param function _calbackFunc 回调 成功/失败等
    */
    public void showPaymentTips(string _chargeIndex,CallBackFunc _calbackFunc)
    {
        // doCharge and checkResault read these two fields later, so they must be set before any
        // charge starts.
        callbackFunc = _calbackFunc;
        curChargeindex = _chargeIndex;
        UIManager.gameState = UIManager.GameState.Buy;
        // For these indexes nothing is charged here; the charge begins only when doCharge is
        // called separately after the prompt.
        if (_chargeIndex == "4" || _chargeIndex == "8" || _chargeIndex == "1")
        {
            UIManager.UIMANAGER.SendMessage("ShowPubPic", _chargeIndex, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            doCharge();
        }
    }

    /**
     * 取消购买
     */
    public void onCancel()
    {
		// Sends 999, the cancel code, to whichever callback the last showPaymentTips stored.
		callbackFunc(999);
    }

    /**
     * 点击继续 发起一次计费
     */
    public void doCharge()
    {
        // curChargeindex must be a numeric string, because int.Parse throws on anything else.
        PaymentSDK.getInstance.doCharge(int.Parse(curChargeindex));
        // The first poll runs after 0.2 s, and polls then repeat every 0.5 s until checkResault
        // cancels them.
        InvokeRepeating("checkResault", 0.2f, 0.5f);
    }

    /**
     * 每0.5秒循环读取计费结果  发起一次计费后 只会读取一次  return类型：1=成功 2=失败 -1=等待结果中  999=取消计费
     */
    void checkResault()
    {
        int result = PaymentSDK.getInstance.getResult(int.Parse(curChargeindex));
        // The callback receives every polled result, including -1 for pending, so it can fire many
        // times during one charge.
        callbackFunc(result);
        if (result == 1)
        {
            Debug.Log("ChargePoint" + curChargeindex + " ChargeResult=SUCCESS");
            UIManager.UIMANAGER.SendMessage("hidePaymentTips");
            //记录计费日志 编码
            PaymentLog.instance.LogChargePoint (int.Parse (curChargeindex));
            CancelInvoke();
        }
        else if (result == 2)
        {
            Debug.Log("ChargePoint" + curChargeindex + " ChargeResult=FAILED");
            CancelInvoke();
        }
        else if (result == -1)
        {
            Debug.Log("ChargePoint" + curChargeindex + " ChargeResult=NORESULT");
        }
        else
        {
            Debug.Log("ChargePoint" + curChargeindex + " ChargeResult=ORTHER_CODE");
            // Any result other than -1 ends polling, so only a pending result keeps the invoke
            // running.
            CancelInvoke();
        }
    }       
}
