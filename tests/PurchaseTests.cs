using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    static StringWriter Log()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    static string Tip(string id) { return PaymentUtils.self.getTipsInfoByID(id); }

    [Fact]
    public void PromptedChargeShowsItsTipsAndUnpaidGrantsNothing()
    {
        Start();
        StringWriter log = Log();
        Send("UI onTreatureClick");
        Assert.Equal(UIManager.GameState.Buy, UIManager.gameState);
        Assert.Equal("4", Find<PubPicture>("PubPicture").pubPic.spriteName);
        Assert.Equal(Tip("4"), Find<PaymentTips>("PaymentTips").tipsLabel.text);
        Send("PubPicture OnPicClick");
        Engine.Run(2f);
        Assert.DoesNotContain("PubPicture", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());
        Assert.Equal("ChargePoint4 ChargeResult=FAILED", log.ToString().Trim());
        Assert.Equal(0, PlayerManager.playerGoldNum);
        PlayerAttribute atr = PlayerManager.playerAttribute[0];
        Assert.Equal(0, atr.ArmorLevel + atr.weaponsLevel + atr.moveSpeedLevel + atr.attackSpeedLevel + atr.turretSpeedLevel + atr.propsAdsorptionLevel);
        Assert.Null(Find("UnlockSuccess"));
    }

    // Death offers the revive only once the version is bought; declining it ends the game.
    [Theory]
    [InlineData(0, null)]
    [InlineData(1, "PubPicture OnCloseClick")]
    [InlineData(1, "PaymentTips notPayment")]
    public void DeclinedOrUnofferedReviveEndsTheGame(int version, string close)
    {
        PlayerPrefs.SetInt("isVersion", version);
        Battle(2, boss: false);
        PlayerManager.ApplyNPCDamage(100);
        Engine.Run(1.2f);
        if (close != null)
        {
            Assert.Equal(Tip("8"), Find<PaymentTips>("PaymentTips").tipsLabel.text);
            Assert.Equal(UIManager.GameState.Buy, UIManager.gameState);
            Send(close);
        }
        Assert.DoesNotContain("PubPicture", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());
        Assert.Contains("GameOver", Panels());
        Assert.Equal(UIManager.GameState.GameOver, UIManager.gameState);
    }

    [Fact]
    public void PaidChargesInTheMenusGiveTheirEffects()
    {
        Paid();
        Start();
        StringWriter log = Log();
        Send("UI onTreatureClick");
        Send("PubPicture OnPicClick");
        PlayerAttribute atr = PlayerManager.playerAttribute[0];
        int[] levels = { atr.ArmorLevel, atr.weaponsLevel, atr.moveSpeedLevel, atr.attackSpeedLevel, atr.turretSpeedLevel, atr.propsAdsorptionLevel };
        Assert.Equal(800, PlayerManager.playerGoldNum + 800 * Array.FindAll(levels, l => l == 10).Length);
        Assert.Contains("UnlockSuccess", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());

        Send("UI onDoubleGoldClick");
        Assert.True(PlayerManager.DoubleGold);
        Assert.Equal(Tip("3_ok"), Find<NewTips>("NewTips").tipLabel.text);
        Send("NewTips CloseThis");
        Send("UI onFullAttributeClick");
        Assert.True(UIManager.isFullAtr());
        Assert.Equal(Tip("5_ok"), Find<NewTips>("NewTips").tipLabel.text);

        Send("UI ShowSelectTanks");
        Send("SelectTanks SelectTank PageRight");
        Send("SelectTanks SelectTank PageRight");
        Assert.False(Find<SelectTanks>("SelectTanks").enterBox.enabled);
        Send("UI onBuyTankClick");
        Assert.Equal(1, PlayerPrefs.GetInt("tank2", 0));
        Assert.True(Find<SelectTanks>("SelectTanks").enterBox.enabled);
        Assert.True(UIManager.isFullAtr());
        foreach (string charge in new[] { "4", "3", "5", "6" }) Assert.Contains("ChargePoint level=1 charge=" + charge, log.ToString());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PaidChargesInBattleMakeTheTankInvincibleAndReviveIt()
    {
        PlayerPrefs.SetInt("isVersion", 1);
        Paid();
        Battle(2, boss: false);
        PlayerManager.ApplyNPCDamage(100);
        Engine.Run(1.2f);
        Send("PubPicture OnPicClick");
        Assert.Equal(100f, PlayerManager.playerHP);
        Assert.True(PlayerManager.playerTransform.gameObject.active);
        Assert.False(UIManager.useSkill);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.DoesNotContain("GameOver", Panels());

        Send("UI onInvincibleClick");
        Assert.True(PlayerManager.Invincible && UIManager.currentLevelInvincible);
        Assert.Equal(Tip("2_ok"), Find<NewTips>("NewTips").tipLabel.text);
        Send("NewTips CloseThis");
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        PlayerManager.ApplyNPCDamage(100);
        Assert.Equal(100f, PlayerManager.playerHP);
        Assert.Empty(Engine.errors);
    }
}
