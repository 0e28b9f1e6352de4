/*
 * Exercises the Strengthen shop: upgrades paid in gold, the refund on reset, the paid
 * full-attribute option and the level-one guide mask. It also covers the shop opened in battle,
 * which changes the tank's meshes and fire rate, and the loading screen that offers the shop
 * before a battle. Each test seeds gold or attribute levels in PlayerPrefs, then drives the panels
 * with messages and checks the panels on screen as well as the manager statics.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void UpgradesSpendGoldRefundOnResetAndExitReturnsToTheCaller()
    {
        PlayerPrefs.SetInt("gold", 100);
        Start();
        NPCManager.currentWaveNum = 2;
        Send("UI ShowSelectTanks");
        SelectTanks select = Find<SelectTanks>("SelectTanks");
        Send("SelectTanks OnStronggerClick");
        Assert.Contains("Strengthen", Panels());
        Assert.DoesNotContain("SelectTanks", Panels());
        GameShop shop = Find<GameShop>("Strengthen");
        Assert.False(shop.mask.active);

        // One press on each of the six buttons raises every attribute to 1 and spends 60 of the
        // 100 gold.
        for (int i = 1; i <= 6; i++) Send("Strengthen AttributeChange Button" + i);
        PlayerAttribute atr = PlayerManager.playerAttribute[0];
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { atr.ArmorLevel, atr.weaponsLevel, atr.moveSpeedLevel, atr.attackSpeedLevel, atr.turretSpeedLevel, atr.propsAdsorptionLevel });
        Assert.Equal(40, PlayerManager.playerGoldNum);
        Assert.Equal("30", shop.skillLabel[5].text);
        Assert.True(shop.propsAdsorptionLight[0].enabled);
        // With 40 gold, the first press buys weapons level 2 for 30. The second cannot be paid
        // from the 10 left, so it brings up the payment offer, which is declined.
        Send("Strengthen AttributeChange Button2");
        Send("Strengthen AttributeChange Button2");
        Assert.Equal(2, atr.weaponsLevel);
        Assert.Equal(10, PlayerManager.playerGoldNum);
        Assert.Contains("PubPicture", Panels());
        Assert.Contains("PaymentTips", Panels());
        Send("PaymentTips notPayment");

        // Reset returns 72 of the 90 gold spent (10 + 72 = 82) and puts the attributes back to 0.
        Send("Strengthen ShopReset");
        Assert.Equal(82, PlayerManager.playerGoldNum);
        Assert.Equal(0, atr.weaponsLevel + atr.ArmorLevel + atr.propsAdsorptionLevel);
        Assert.False(shop.weaponsLight[1].enabled);
        // Closed, the shop brings tank select back with its Strengthen button while attributes are not full.
        Send("Strengthen Exit");
        Assert.True(select.strongger.active);
        Send("SelectTanks OnStronggerClick");
        shop = Find<GameShop>("Strengthen");
        // Unpaid, the full-attribute charge fills nothing. Once paid, it fills everything and
        // greys its button to half alpha.
        Send("UI onFullAttributeClick");
        Assert.False(UIManager.isFullAtr());
        Paid();
        Send("UI onFullAttributeClick");
        Assert.True(UIManager.isFullAtr());
        Assert.False(shop.fullAttributeBox.enabled);
        Assert.Equal(0.5f, shop.fullAttributeSprite.alpha);

        Send("Strengthen Exit");
        Assert.DoesNotContain("Strengthen", Panels());
        Assert.Contains("SelectTanks", Panels());
        // With every attribute full, tank select comes back without its Strengthen button and
        // isInShop is cleared.
        Assert.False(select.strongger.active);
        Assert.False(UIManager.isInShop);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(0, 2, true)]
    [InlineData(0, 3, false)]
    [InlineData(1, 0, false)]
    public void LevelOneGuideMaskStaysUntilTheThirdGunWhileLevelTwoIsLocked(int level2, int guns, bool shown)
    {
        PlayerPrefs.SetInt("gold", 100);
        PlayerPrefs.SetInt("level1", level2);
        Start();
        // This opens the shop straight from the menu rather than from tank select.
        Send("UI ShowStrengthen shopButton");
        for (int i = 0; i < guns; i++) Send("Strengthen AttributeChange Button2");
        Assert.Equal(shown, Find<GameShop>("Strengthen").mask.active);
        Assert.Equal(guns / 3, PlayerPrefs.GetInt("isHasMask", 0));
        Send("Strengthen Exit");
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheBattlesShopButtonPutsTheBoughtMeshesAndFireRateOnTheTank()
    {
        PlayerPrefs.SetInt("gold", 500);
        // Tank 0 starts with weapons and armor at 2 and attack speed at 9, so one more press of
        // each reaches the next mesh and the last fire-rate step.
        PlayerPrefs.SetInt("weaponsLevel0", 2);
        PlayerPrefs.SetInt("ArmorLevel0", 2);
        PlayerPrefs.SetInt("attackSpeedLevel0", 9);
        Battle(2, false);
        // A boss standing still that the bullets pass through.
        Boss boss = ObjectBuffer.InstantiateObject(0, new Vector3(0, 0.5f, 60), Quaternion.identity).GetComponent<Boss>();
        boss.enabled = boss.collider.enabled = false;
        Weapons weapons = PlayerManager.WeaponsScript;
        Assert.True(weapons.attribute.weapons[0].enabled);
        // Counts player bullets fired over one second before the upgrades.
        int fired = Fired(1f)["PlayerBullet"];
        Send("UI ShowStrengthen shopButton");
        Send("Strengthen AttributeChange Button1");
        Send("Strengthen AttributeChange Button2");
        Send("Strengthen AttributeChange Button4");
        Send("Strengthen Exit");
        // At level 3 the second weapon and armor meshes replace the first ones.
        Assert.True(weapons.attribute.weapons[1].enabled && weapons.attribute.armors[1].enabled);
        Assert.False(weapons.attribute.weapons[0].enabled || weapons.attribute.armors[0].enabled);
        // Four guns every 0.13 s (seven frames), then every 0.1 s.
        Assert.Equal(new[] { 32, 40 }, new[] { fired, Fired(1f)["PlayerBullet"] });
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LoadingFillsTheBarOffersTheShopAndItsExitStartsTheBattle()
    {
        Start();
        NPCManager.currentWaveNum = 2;
        // Deliver returns null when the message reached a button.
        Assert.Null(Program.Deliver(new[] { "UI", "ShowLoading" }));
        Loading loading = Find<Loading>("Loading");
        float last = -1;
        for (int i = 0; i < 4; i++)
        {
            Engine.Step();
            // For four frames the bar's X scale grows by at least 1 per frame and stays at or
            // below 501. After a second it rests at 502.
            Assert.InRange(loading.LoadBar.localScale.x, last + 1, 501);
            last = loading.LoadBar.localScale.x;
        }
        Engine.Run(1f);
        Assert.Equal(502, loading.LoadBar.localScale.x);
        Assert.Contains("Strengthen", Panels());
        // At wave 2 the loading screen hands over to the shop, and the battle only starts to run
        // when the shop is left.
        Assert.NotEqual(UIManager.GameState.run, UIManager.gameState);
        Send("Strengthen Exit");
        Assert.Contains("GameScene", Panels());
        Assert.DoesNotContain("Loading", Panels());
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.Equal(GameManager.NORMAL_MODE, GameManager.gameMode);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(1, 0, "demoMode")]
    [InlineData(2, 10, "normalMode")]
    public void WithoutTheShopLoadingGoesStraightToBattle(int wave, int level, string mode)
    {
        foreach (string a in new[] { "weapons", "Armor", "moveSpeed", "attackSpeed", "turretSpeed", "propsAdsorption" }) PlayerPrefs.SetInt(a + "Level0", level);
        Start();
        NPCManager.currentWaveNum = wave;
        Send("UI ShowLoading");
        Assert.Contains("GameScene", Panels());
        Assert.DoesNotContain("Strengthen", Panels());
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.Equal(mode, GameManager.gameMode);
    }
}
