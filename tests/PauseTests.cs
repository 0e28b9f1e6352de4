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

    [Fact]
    public void OnlyBoughtBuffsAreGreyedOut()
    {
        Battle(1);
        PlayerManager.DoubleGold = true;
        Send("UI ShowPause");
        GamePause pause = Find<GamePause>("GamePause");
        Assert.False(pause.doubelGoldBox.enabled);
        Assert.Equal(0.5f, pause.doubelGoldLabel.alpha);
        Assert.True(pause.invincibleBox.enabled);
        Assert.Equal(1f, pause.invincibleLabel.alpha);
        PlayerManager.Invincible = true;
        Send("GamePause PausePanel Close");
        Send("UI ShowPause");
        pause = Find<GamePause>("GamePause");
        Assert.False(pause.invincibleBox.enabled);
        Assert.Equal(0.5f, pause.invincibleLabel.alpha);
    }
}
