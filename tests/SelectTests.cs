/*
 * Covers the screens reached from the main menu: settings (language, quality, mode and saved
 * volumes), the paged level list, the trial's lock on level 2 and the paged tank list. Each test
 * seeds progress in PlayerPrefs before Start, drives the screen with messages and checks its
 * public widgets along with the statics on UIManager, NPCManager and PlayerManager. The settings
 * test ends by restarting with the saved prefs to show that the choices persist.
 */
using UnityEngine;
using Xunit;

public class SelectTests : GameTest
{
    [Fact]
    public void SettingsSwitchLanguageQualityAndModeShowSavedVolumesAndSurviveARestart()
    {
        PlayerPrefs.SetFloat("music", 0.4f);
        PlayerPrefs.SetFloat("sound", 0.6f);
        PlayerPrefs.SetInt("quality", 1);
        Start();
        // The music pref of 0.4 is applied to the Music source's volume at start.
        Assert.Equal(0.4f, Find<AudioSource>("Music").volume);
        Send("UI ShowSetting");
        Setting setting = Find<Setting>("Setting");
        Assert.Equal(new[] { 0.4f, 0.6f }, new[] { setting.musicSlider[0].sliderValue, setting.musicSlider[1].sliderValue });
        // A saved quality of 1 lights option 1 and leaves option 0 off.
        Assert.True(setting.qualityOption[1].enabled && !setting.qualityOption[0].enabled);
        UILabel sound = setting.switcher[1].GetComponent<UILabel>();
        // The default language gives this label its Chinese text, and ChangeLang English turns the
        // same label into "Sound".
        Assert.Equal("音效", sound.text);
        Send("Setting ChangeLang English");
        Assert.Equal("Sound", sound.text);

        GameQuality quality = Find<GameQuality>("GameQuality");
        // Quality is shared between the GameQuality and Setting panels: Low sets 1 and High sets
        // 0, and each panel mirrors the value in its own options.
        Send("GameQuality SetQuality Low");
        Assert.Equal(1, UIManager.gameQuality);
        Assert.True(quality.qualityOption[1].enabled && !quality.qualityOption[0].enabled);
        Send("Setting SetQuality High");
        Assert.Equal(0, UIManager.gameQuality);
        Assert.True(setting.qualityOption[0].enabled && !setting.qualityOption[1].enabled);
        GameMode mode = Find<GameMode>("GameMode");
        // Survive is mode value 2 and lights mode option 1, while Normal is value 1.
        Send("GameMode SelectGameMode Survive");
        Assert.Equal(2, UIManager.gameModeVal);
        Assert.True(mode.modeOption[1].enabled && !mode.modeOption[0].enabled);
        Send("GameMode SelectGameMode Normal");
        Assert.Equal(1, UIManager.gameModeVal);

        Send("UI ShowMainMenu");
        // Restarting with the saved prefs brings back English and quality 0, where the quality
        // pref was seeded as 1, so High was written back.
        Engine.Reset(prefs);
        Start();
        Assert.Equal(("English", 0), (UIManager.currentLang, UIManager.gameQuality));
    }

    [Fact]
    public void LevelPagesShowLocksAndStarsAndPickingAnOpenLevelSetsTheWave()
    {
        // With no key, level 0 is open. Levels 1, 2 and 10 are opened here, and level 0 has 3
        // stars while level 2 has 1.
        PlayerPrefs.SetInt("level1", 1);
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("level10", 1);
        PlayerPrefs.SetInt("levelStarNum0", 3);
        PlayerPrefs.SetInt("levelStarNum2", 1);
        Start();
        Send("UI ShowLevel");
        Levels levels = Find<Levels>("Levels");
        // The left-page collider is off on the first page.
        Assert.False(levels.pageCollider[0].enabled);
        Assert.True(levels.levelLock[3].enabled);
        Assert.False(levels.levelLock[1].enabled || levels.levelLock[2].enabled);
        // Labels count from 1, so slot 2 shows level "3".
        Assert.Equal("3", levels.levelLabel[2].text);
        // Stars take three slots per level, with Star02 marking an earned one. Level 0's third
        // star (slot 2) is earned and level 1's first (3) is not. Level 2's single star sits at
        // slot 6, and its second star (7) is empty.
        Assert.Equal("UI_Star02_Small", levels.levelStar[2].spriteName);
        Assert.Equal("UI_Star01_Small", levels.levelStar[3].spriteName);
        Assert.Equal("UI_Star02_Small", levels.levelStar[6].spriteName);
        Assert.Equal("UI_Star01_Small", levels.levelStar[7].spriteName);

        // Level 3 is open, so picking it sets wave 3 and whitens its slot. Locked level 4 leaves
        // the wave at 3.
        Send("Levels SelectLevel 3");
        Assert.Equal(3, NPCManager.currentWaveNum);
        Assert.Equal("UI_Button_RectangleBackground_White", levels.levelBack[2].spriteName);
        Send("Levels SelectLevel 4");
        Assert.Equal(3, NPCManager.currentWaveNum);

        // Paging right moves ten levels on and selects level 11, which the level10 key opened,
        // while the slot for level 12 stays locked.
        Send("Levels SelectLevel PageRight");
        Assert.Equal(11, NPCManager.currentWaveNum);
        Assert.Equal("11", levels.levelLabel[0].text);
        Assert.True(levels.levelLock[1].enabled && levels.enterButton.enabled);
        // After four more pages (page five), the right arrow and the enter button are both off.
        for (int i = 0; i < 4; i++) Send("Levels SelectLevel PageRight");
        Assert.Equal("UI_PageNumber02", levels.levelPage[4].spriteName);
        Assert.False(levels.pageCollider[1].enabled || levels.enterButton.enabled);
        Assert.True(levels.levelLock[9].enabled);
        Send("Levels SelectLevel PageLeft");
        // Going back one page lights page marker 3 and turns the right arrow on again.
        Assert.Equal("UI_PageNumber02", levels.levelPage[3].spriteName);
        Assert.True(levels.pageCollider[1].enabled);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TrialLevelTwoAsksForTheVersionAndStaysShutUnlessPaid()
    {
        PlayerPrefs.SetInt("level1", 1);
        Start();
        Send("UI ShowLevel");
        // Deliver returns a message ending with this text when the named method is not a button of
        // the scene, so the pay result cannot be sent as a click.
        Assert.EndsWith("is not a button of the scene", Program.Deliver("Levels onBuyVersionPayResult 1".Split(' ')));
        Send("Levels SelectLevel 2");
        Assert.Contains("PubPicture", Panels());
        Assert.Contains("PaymentTips", Panels());
        // The unpaid click closes the tips. Declining a second offer closes the picture too and
        // leaves wave 1 with isVersion unsaved.
        Send("PubPicture OnPicClick");
        Assert.DoesNotContain("PaymentTips", Panels());
        Send("Levels SelectLevel 2");
        Send("PaymentTips notPayment");
        Assert.DoesNotContain("PubPicture", Panels());
        Assert.Equal(1, NPCManager.currentWaveNum);
        Assert.Equal(0, PlayerPrefs.GetInt("isVersion", 0));

        Paid();
        Send("Levels SelectLevel 2");
        Send("PubPicture OnPicClick");
        // Once paid, level 2 opens, 400 gold is granted and isVersion is saved as 1.
        Assert.Equal(2, NPCManager.currentWaveNum);
        Assert.Equal(400, PlayerManager.playerGoldNum);
        Assert.Equal(1, PlayerPrefs.GetInt("isVersion", 0));
    }

    [Fact]
    public void TankPagesLockUnboughtTanksAndABoughtTankOpens()
    {
        Start();
        Send("UI ShowSelectTanks");
        SelectTanks select = Find<SelectTanks>("SelectTanks");
        // At wave 1 the Strengthen button is hidden on tank select, while at wave 2 it shows.
        Assert.False(select.strongger.active);
        NPCManager.currentWaveNum = 2;
        Send("UI ShowSelectTanks");
        select = Find<SelectTanks>("SelectTanks");
        Assert.True(select.enterBox.enabled && select.strongger.active);
        Assert.False(select.lockLabel[0].active || select.tankPageCollider[0].enabled);

        // Tank 1 is locked: its lock label shows and both entry and Strengthen are off. Buying it
        // unpaid changes nothing.
        Send("SelectTanks SelectTank PageRight");
        Assert.Equal(1, PlayerManager.currentTank);
        Assert.True(select.lockLabel[0].active);
        Assert.False(select.enterBox.enabled || select.strongger.active);
        Send("UI onBuyTankClick");
        Assert.False(select.enterBox.enabled);
        Assert.Equal(0, UIManager.tank[1]);

        Paid();
        Send("UI onBuyTankClick");
        // The paid purchase unlocks tank 1 and saves the tank1 key.
        Assert.True(select.enterBox.enabled && select.strongger.active);
        Assert.False(select.lockLabel[0].active);
        Assert.Equal(1, PlayerPrefs.GetInt("tank1", 0));
        Send("SelectTanks SelectTank PageRight");
        Send("SelectTanks SelectTank PageRight");
        // Tank 2 is the last page, so the right arrow is off.
        Assert.False(select.tankPageCollider[1].enabled);
        Send("UI onBuyTankClick");
        // Buying tank 2 fills every attribute. That saves propsAdsorptionLevel2 as 10 and hides
        // Strengthen, since there is nothing left to buy.
        Assert.True(select.enterBox.enabled && UIManager.isFullAtr());
        Assert.False(select.strongger.active);
        Assert.Equal(10, PlayerPrefs.GetInt("propsAdsorptionLevel2", 0));
        Send("SelectTanks SelectTank PageLeft");
        Assert.Equal(1, PlayerManager.currentTank);
        Assert.True(select.tankPageCollider[1].enabled);
        Assert.Empty(Engine.errors);
    }
}
