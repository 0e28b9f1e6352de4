/*
 * Starts the game with progress seeded in PlayerPrefs and checks four things: the saved gold,
 * level, tank, armor and language values reach the managers, the main menu's child menu toggles,
 * showing the menu again skips the intro, and Escape ends the application. The log-in tests save
 * the previous log-in day relative to today. That shows how the streak index moves on start and
 * when the reward panel is shown.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    // The log-in day as saved: days since 1 January of year 1, so yesterday holds across a month.
    static readonly int today = (DateTime.Today - DateTime.MinValue).Days;

    [Fact]
    public void StartLoadsProgressShowsTheMenuAndEscapeQuitsThroughTheSdk()
    {
        PlayerPrefs.SetInt("gold", 77);
        PlayerPrefs.SetInt("level3", 1);
        PlayerPrefs.SetInt("ArmorLevel0", 4);
        PlayerPrefs.SetString("lang", "English");
        Scenes.Start();
        Engine.Step();
        Engine.Step();
        MainMenu menu = Find<MainMenu>("MainMenu");
        // The first start plays the intro's tweens.
        Assert.All(menu.scaleTrans, t => Assert.True(t.GetComponent<TweenScale>().enabled));
        Engine.Run(1f);
        Assert.Equal(new[] { "BackGround", "MainMenu", "DayLogIn" }, Panels());
        Assert.Equal(77, PlayerManager.playerGoldNum);
        // The level3 key lands at index 3, while index 0 reads 1 with no key saved, so the first
        // level is open from the start.
        Assert.Equal(new[] { 1, 0, 0, 1 }, UIManager.level[..4]);
        // In the same way, of the three tanks only the first is open when no tank key is saved.
        Assert.Equal(new[] { 1, 0, 0 }, UIManager.tank);
        Assert.Equal(4, PlayerManager.playerAttribute[0].ArmorLevel);
        Assert.Equal("English", UIManager.currentLang);

        Send("MainMenu changeChildMenu");
        Assert.Equal(Vector3.one, menu.childMenu.transform.localScale);
        // A second changeChildMenu folds the child menu back to a zero Y scale, so the message
        // toggles.
        Send("MainMenu changeChildMenu");
        Assert.Equal(new Vector3(1, 0, 1), menu.childMenu.transform.localScale);

        // Shown again, without the intro, the buttons are at full size at once.
        Send("UI ShowLevel");
        Send("UI ShowMainMenu");
        Assert.All(Find<MainMenu>("MainMenu").scaleTrans, t => Assert.Equal(Vector3.one, t.localScale));

        Send("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void NextDayReturnRaisesTheStreakAndCollectingPaysThatDay()
    {
        PlayerPrefs.SetInt("preDay", today - 1);
        PlayerPrefs.SetInt("dayLogIndex", 2);
        Start();
        // Saved yesterday with index 2, the streak becomes 3 on start. Collecting then pays 350
        // gold from an empty balance and saves both the gold and today as the new preDay.
        Assert.Equal(3, UIManager.dayLogIndex);
        Send("DayLogIn ReceiveRewards");
        Assert.Equal(350, PlayerManager.playerGoldNum);
        Assert.DoesNotContain("DayLogIn", Panels());
        Assert.Equal(today, PlayerPrefs.GetInt("preDay", 0));
        Assert.Equal(350, PlayerPrefs.GetInt("gold", 0));
    }

    [Theory]
    [InlineData(-1, 4, 4)]
    [InlineData(-3, 3, 0)]
    public void StreakStopsAtFourAndAGapResetsIt(int daysAgo, int streak, int expected)
    {
        PlayerPrefs.SetInt("preDay", today + daysAgo);
        PlayerPrefs.SetInt("dayLogIndex", streak);
        Start();
        Assert.Equal(expected, UIManager.dayLogIndex);
    }

    [Fact]
    public void NoLogInPanelTheSameDay()
    {
        PlayerPrefs.SetInt("preDay", today);
        Start();
        Assert.DoesNotContain("DayLogIn", Panels());
    }
}
