/*
 * Drives the pause panel that the UI ShowPause message opens during a battle. Opening it sets
 * Time.timeScale to 0. Close resumes play, Help keeps time stopped until ClosePause, MainMenu
 * leaves for level select and Quit ends the application. Buy routes a buff purchase through the
 * pause menu and opens the menu again, so the test can read how bought buffs are greyed out.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void PauseStopsTimeAndCloseOrHelpResumes()
    {
        Battle(1);
        Send("UI ShowPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("GamePause", Panels());
        Send("GamePause PausePanel Close");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.DoesNotContain("GamePause", Panels());

        Send("UI ShowPause");
        // Help replaces the pause panel but leaves time stopped, and the ClosePause message is
        // what brings time scale and the run state back.
        Send("GamePause PausePanel Help");
        Assert.Contains("Help", Panels());
        Assert.DoesNotContain("GamePause", Panels());
        Assert.Equal(0f, Time.timeScale);
        Send("UI ClosePause");
        Assert.DoesNotContain("Help", Panels());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MainMenuLeavesTheBattleForLevelSelect()
    {
        Battle(1);
        Send("UI ShowPause");
        // Leaving for the main menu removes the battle along with its PlayerManager object, marks
        // the state over and restores time scale 1 for the menus.
        Send("GamePause PausePanel MainMenu");
        Assert.Contains("Levels", Panels());
        Assert.DoesNotContain("GameScene", Panels());
        Assert.DoesNotContain("GamePause", Panels());
        Assert.Equal(UIManager.GameState.over, UIManager.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PlayerManager"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void QuitEndsTheApplicationThroughTheSdk()
    {
        Battle(1);
        Send("UI ShowPause");
        Send("GamePause PausePanel Quit");
        Assert.True(Engine.quit);
    }

    // Buys a buff from the pause menu; its charge is polled once play resumes. Returns the menu opened again.
    static GamePause Buy(string buff)
    {
        Send("UI ShowPause");
        Send("GamePause buyBuffer " + buff);
        Send("GamePause PausePanel Close");
        // Closing the pause resumes play, and the NewTips panel raised by the purchase is
        // dismissed before the pause is shown again.
        Send("NewTips CloseThis");
        Send("UI ShowPause");
        return Find<GamePause>("GamePause");
    }

    [Fact]
    public void BuffsBoughtInThePauseMenuWorkAndAreGreyedOut()
    {
        // Paid is set before the battle so that both buffs bought below take effect.
        Paid();
        Battle(1);
        GamePause pause = Buy("DoubleGold");
        Assert.True(PlayerManager.DoubleGold);
        Assert.False(pause.doubelGoldBox.enabled);
        // A bought buff has its box disabled and its label dimmed to half alpha, while the
        // unbought invincible buff stays at full alpha.
        Assert.Equal(0.5f, pause.doubelGoldLabel.alpha);
        Assert.True(pause.invincibleBox.enabled);
        Assert.Equal(1f, pause.invincibleLabel.alpha);
        Send("GamePause PausePanel Close");
        pause = Buy("Invicinble");
        Assert.False(pause.invincibleBox.enabled);
        Assert.Equal(0.5f, pause.invincibleLabel.alpha);
        Send("GamePause PausePanel Close");
        // With the invincible buff bought, 50 points of damage leave the tank at 100 HP.
        PlayerManager.ApplyNPCDamage(50);
        Assert.Equal(100f, PlayerManager.playerHP);
        Assert.Empty(Engine.errors);
    }
}
