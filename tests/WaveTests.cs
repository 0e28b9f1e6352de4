/*
 * Plays battles to their end, covering five cases. It checks the modes and data that
 * GameManager.selectLevel sets, a no-hurt level ended by one hit, and wins with their stars and
 * awards. After a win it covers the next wave, restart and the main menu, and after the trial's
 * first level the offer of the full version. Win kills the boss with a huge damage message and
 * then runs a second so the end can show. Award works out which of three awards was given from the
 * change in gold and bombs and checks the game-over text against it.
 */
using System;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
    // Kills the wave's boss (a flyer takes a second hit after its low-life turn) and runs a second.
    static void Win()
    {
        GameObject boss = Find("Boss") ?? Find("FlyingBoss");
        boss.SendMessage("ApplyPlayDamage", 1e6f);
        if (boss.active) boss.SendMessage("ApplyPlayDamage", 1e6f);
        Engine.Run(1f);
    }

    // The win's award, above that gold and those bombs, is the one its text names.
    static void Award(int gold, int bombs)
    {
        // For example, gold up by 13 with bombs unchanged matches (13, 0) at index 1, so the
        // second text is expected. A change that matches none gives -1, and the lookup below
        // throws.
        int i = Array.IndexOf(new[] { (5, 0), (13, 0), (0, 1) }, (PlayerManager.playerGoldNum - gold, PlayerManager.BoomNum - bombs));
        Assert.Equal(new[] { "恭喜您获得5金币！", "恭喜您获得13金币！", "恭喜您获得1个炸弹！" }[i], Find<GameOver>("GameOver").awardTip.GetComponent<UILabel>().text);
    }

    [Fact]
    public void LevelOneIsTheDemoWhereHpStaysAtTenAndEachLevelHasItsModeAndData()
    {
        Battle(1);
        Assert.Equal(GameManager.DEMO_MODE, GameManager.gameMode);
        // In the demo level, 500 damage leaves the tank at 10 HP and the battle still running.
        PlayerManager.ApplyNPCDamage(500);
        Engine.Run(2f);
        Assert.Equal(10, PlayerManager.playerHP);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        GameManager levels = GameManager.instance;
        // Levels 24 and 47 are no-hurt with 6 and 10 enemies, levels 4 and 48 are survival for 60
        // and 90 s, and level 8 removes 5 bombs.
        levels.selectLevel(24);
        Assert.Equal((GameManager.NO_HURT_MODE, 6), (GameManager.gameMode, GameManager.curLevelNPCNum));
        levels.selectLevel(47);
        Assert.Equal((GameManager.NO_HURT_MODE, 10), (GameManager.gameMode, GameManager.curLevelNPCNum));
        levels.selectLevel(4);
        Assert.Equal((GameManager.TIME_SURVIVE_MODE, 60f), (GameManager.gameMode, GameManager.surviveTime));
        levels.selectLevel(48);
        Assert.Equal(90f, GameManager.surviveTime);
        levels.selectLevel(8);
        Assert.Equal((GameManager.REMOVE_BOOM_MODE, 5), (GameManager.gameMode, GameManager.boomNum));
        levels.selectLevel(2);
        Assert.Equal(GameManager.NORMAL_MODE, GameManager.gameMode);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AHitInNoHurtModeEndsTheGame()
    {
        Battle(12, false);
        Assert.Equal(GameManager.NO_HURT_MODE, GameManager.gameMode);
        // Spawns pool object 36 on the tank.
        ObjectBuffer.InstantiateObject(36, PlayerManager.playerTransform.position, Quaternion.identity);
        Engine.Run(0.1f);
        // After a tenth of a second, HP between 90 and 99 shows a single hit landed, and that hit
        // alone ends the game.
        Assert.InRange(PlayerManager.playerHP, 90, 99);
        Assert.Equal(UIManager.GameState.GameOver, UIManager.gameState);
        Assert.Contains("GameOver", Panels());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AWinGivesStarsAndAnAwardThenNextWaveLevelFiveTipRestartAndMainMenu()
    {
        PlayerPrefs.SetInt("isVersion", 1);
        Battle(4);
        int gold = PlayerManager.playerGoldNum, bombs = PlayerManager.BoomNum;
        // At 70 HP the win earns three stars, which are stored at index 3 for this fourth level.
        PlayerManager.playerHP = 70;
        Win();
        Assert.Equal(UIManager.GameState.GameWin, UIManager.gameState);
        Assert.Contains("GameOver", Panels());
        Assert.Equal(3, UIManager.oneLevelStarNum[3]);
        Assert.Equal(3, UIManager.levelStarNum[3]);
        Award(gold, bombs);

        // Next wave goes through the shop. Leaving it starts wave 5 with the tank refilled to 100
        // HP and the level4 key saved as open.
        Send("GameOver PausePanel NextWave");
        Assert.Contains("Strengthen", Panels());
        Assert.DoesNotContain("GameOver", Panels());
        Send("Strengthen Exit");
        Assert.Equal(5, NPCManager.currentWaveNum);
        Assert.Equal(1, PlayerPrefs.GetInt("level4", 0));
        Assert.Equal(100, PlayerManager.playerHP);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.DoesNotContain("GameOver", Panels());
        Assert.NotNull(Find("Boss"));

        Win();
        // Winning level 5 the first time raises a NewTips. After Restart, which builds a new
        // PlayerManager on the same wave, a repeat win raises none.
        Assert.Equal("霸天虎，全满属性开启！", Find<NewTips>("NewTips").tipLabel2.text);
        Send("NewTips CloseThis");
        PlayerManager manager = PlayerManager.instance;
        Send("GameOver PausePanel Restart");
        Assert.NotSame(manager, PlayerManager.instance);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.Equal(5, NPCManager.currentWaveNum);
        Assert.DoesNotContain("GameOver", Panels());
        Win();
        Assert.Contains("GameOver", Panels());
        Assert.Null(Find("NewTips"));

        Send("GameOver PausePanel MainMenu");
        Assert.Contains("Levels", Panels());
        Assert.DoesNotContain("GameScene", Panels());
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(68, 3, 3)]
    [InlineData(65, 2, 2)]
    [InlineData(32, 1, 2)]
    public void StarsComeFromHpLeftAndTheBestIsKept(float hp, int stars, int best)
    {
        PlayerPrefs.SetInt("levelStarNum2", 2);
        Battle(3);
        PlayerManager.playerTransform.collider.enabled = false;
        PlayerManager.playerHP = hp;
        Win();
        Assert.Equal(stars, UIManager.oneLevelStarNum[2]);
        Assert.Equal(best, UIManager.levelStarNum[2]);
        Assert.Empty(Engine.errors);
    }

    // Paid, the version brings 400 gold, 2 bombs and the win's panel.
    [Fact]
    public void TheTrialOffersTheVersionAfterAWinAndPaidItOpensLevelTwoAndShowsTheWin()
    {
        Battle(1);
        int gold = PlayerManager.playerGoldNum, bombs = PlayerManager.BoomNum;
        Win();
        Paid();
        Send("PubPicture OnPicClick");
        Assert.Equal(1, PlayerPrefs.GetInt("isVersion", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("level1", 0));
        // The award is checked against the balance once the version's 400 gold and 2 bombs are
        // taken out.
        Award(gold + 400, bombs + 2);
        GameOver over = Find<GameOver>("GameOver");
        Assert.True(over.success.active && over.nextWaveButton.active);
        Assert.False(over.fault.active);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheTrialOffersTheVersionAfterAWinAndUnpaidGoesBackToLevelsStillAsking()
    {
        Battle(1);
        int gold = PlayerManager.playerGoldNum;
        Win();
        // Unpaid, the offer comes before any game-over panel and no award is paid yet.
        Assert.Contains("PubPicture", Panels());
        Assert.DoesNotContain("GameOver", Panels());
        Assert.Equal(gold, PlayerManager.playerGoldNum);
        Send("PubPicture OnPicClick");
        Assert.Contains("Levels", Panels());
        Assert.DoesNotContain("PaymentTips", Panels());
        // Level 2 is marked open, yet picking it still asks for the version and leaves the wave at
        // 1.
        Assert.Equal(1, UIManager.level[1]);
        Send("Levels SelectLevel 2");
        Assert.Contains("PubPicture", Panels());
        Assert.Equal(1, NPCManager.currentWaveNum);
        Assert.Empty(Engine.errors);
    }
}
