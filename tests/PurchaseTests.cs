/*
 * Checks the payment flow in three places: the treasure button's prompted charge, the revive that
 * death offers once isVersion is set, and the effects of paid charges in the menus and in battle.
 * Log sends console output to a StringWriter, so a test can compare the charge lines printed after
 * that point. Tip reads the expected tip text for a charge ID from PaymentUtils, so label checks
 * follow whatever text is configured. Unpaid runs are checked to grant nothing, and runs after
 * Paid() to apply the charge's effect.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    static StringWriter Log()
    {
        StringWriter log = new StringWriter();
        // Console.SetOut is process-wide, so output goes to this writer until something else calls
        // SetOut, and anything printed before Log is called is not in it.
        Console.SetOut(log);
        return log;
    }

    static string Tip(string id) { return PaymentUtils.self.getTipsInfoByID(id); }

    [Fact]
    public void PromptedChargeShowsItsTipsAndUnpaidGrantsNothing()
    {
        Start();
        // The log starts after Start, so start-up output stays out of the comparison below.
        StringWriter log = Log();
        Send("UI onTreatureClick");
        Assert.Equal(UIManager.GameState.Buy, UIManager.gameState);
        // The charge ID doubles as the sprite name of the offer picture.
        Assert.Equal("4", Find<PubPicture>("PubPicture").pubPic.spriteName);
        Assert.Equal(Tip("4"), Find<PaymentTips>("PaymentTips").tipsLabel.text);
        Send("PubPicture OnPicClick");
        // Two seconds of run time let the unpaid charge report its result and close both panels.
        Engine.Run(2f);
        Assert.DoesNotContain("PubPicture", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());
        // The trimmed log holds exactly this one line: the charge was tried once and failed.
        Assert.Equal("ChargePoint4 ChargeResult=FAILED", log.ToString().Trim());
        Assert.Equal(0, PlayerManager.playerGoldNum);
        PlayerAttribute atr = PlayerManager.playerAttribute[0];
        // All six attribute levels sum to 0, so none was raised by the failed charge.
        Assert.Equal(0, atr.ArmorLevel + atr.weaponsLevel + atr.moveSpeedLevel + atr.attackSpeedLevel + atr.turretSpeedLevel + atr.propsAdsorptionLevel);
        Assert.Null(Find("UnlockSuccess"));
    }

    // Declining the revive that death offers once the version is bought ends the game: the loss
    // shows its title without the Next button, and the shop from there comes back to it.
    [Theory]
    [InlineData("PubPicture OnCloseClick")]
    [InlineData("PaymentTips notPayment")]
    public void DeclinedReviveEndsTheGame(string close)
    {
        PlayerPrefs.SetInt("isVersion", 1);
        // A level-2 battle without a boss, where 100 damage kills the tank and 1.2 s lets the
        // revive offer appear.
        Battle(2, boss: false);
        PlayerManager.ApplyNPCDamage(100);
        Engine.Run(1.2f);
        Assert.Equal(Tip("8"), Find<PaymentTips>("PaymentTips").tipsLabel.text);
        Assert.Equal(UIManager.GameState.Buy, UIManager.gameState);
        Send(close);
        Assert.DoesNotContain("PubPicture", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());
        Assert.Equal(UIManager.GameState.GameOver, UIManager.gameState);
        GameOver over = Find<GameOver>("GameOver");
        Assert.True(over.fault.active);
        Assert.False(over.success.active || over.nextWaveButton.active);
        // The shop opened from the loss hides the game-over panel, and leaving the shop shows it
        // again.
        Send("GameOver PausePanel Strongger");
        Assert.DoesNotContain("GameOver", Panels());
        Send("Strengthen Exit");
        Assert.Contains("GameOver", Panels());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PaidChargesInTheMenusGiveTheirEffects()
    {
        Paid();
        Start();
        StringWriter log = Log();
        Send("UI onTreatureClick");
        Send("PubPicture OnPicClick");
        // One attribute at 10 or 800 gold, and the unlock panel's label of that outcome.
        PlayerAttribute atr = PlayerManager.playerAttribute[0];
        // The seventh entry counts gold in steps of 80, so 800 gold reads as 10 like a maxed
        // attribute, and exactly one of the seven entries must reach 10.
        int[] levels = { atr.ArmorLevel, atr.weaponsLevel, atr.moveSpeedLevel, atr.attackSpeedLevel, atr.turretSpeedLevel, atr.propsAdsorptionLevel, PlayerManager.playerGoldNum / 80 };
        int outcome = Assert.Single(Enumerable.Range(0, 7), i => levels[i] == 10);
        UILabel[] labels = Find<UnlockSuccess>("UnlockSuccess").label;
        // Maps the outcome to the only unlock label of the eight that should be enabled. For
        // example, armor (0) lights label 1, move speed (2) label 4 and gold (6) label 7.
        Assert.Equal(new[] { new[] { 1, 2, 4, 3, 6, 5, 7 }[outcome] }, Enumerable.Range(0, 8).Where(i => labels[i].enabled));
        Assert.DoesNotContain("PaymentTips", Panels());

        Send("UI onDoubleGoldClick");
        Assert.True(PlayerManager.DoubleGold);
        Assert.Equal(Tip("3_ok"), Find<NewTips>("NewTips").tipLabel.text);
        // Both the treasure charge 4 and the double-gold charge 3 are logged with level=1.
        foreach (string charge in new[] { "4", "3" }) Assert.Contains("ChargePoint level=1 charge=" + charge, log.ToString());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PaidReviveRefillsTheTankClearsItsWarningsAndFiresTheSkill()
    {
        PlayerPrefs.SetInt("isVersion", 1);
        Paid();
        Battle(2);
        PlayerManager.playerTransform.collider.enabled = false;
        PlayerManager.ApplyNPCDamage(100);
        Engine.Run(1.2f);
        Send("PubPicture OnPicClick");
        Assert.Equal(100f, PlayerManager.playerHP);
        Assert.True(PlayerManager.playerTransform.gameObject.active);
        // The revive also clears the Smoke child and the death tip flag.
        Assert.False(PlayerManager.playerTransform.FindChild("Smoke").gameObject.active || PlayerManager.isDeathTip);
        // One skill missile for the one enemy.
        Assert.Single(Engine.Objects, go => go.name == "SkillBullet(Clone)");
        // After the skill fires, useSkill is back to false and the battle runs again.
        Assert.False(UIManager.useSkill);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.DoesNotContain("GameOver", Panels());
        Assert.Empty(Engine.errors);
    }
}
