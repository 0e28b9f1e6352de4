// The tests' harness: each test starts from a clean engine with its own PlayerPrefs file, builds
// the scenes as the start does, and delivers lines as the start does.
using System;
using System.Collections.Generic;
using System.IO;
using com.joymeng.PaymentSdkV2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();
    readonly TextWriter output = Console.Out;

    protected GameTest()
    {
        Engine.Reset(prefs);
        NPCManager.currentWaveNum = 1;
        PlayerManager.currentTank = 0;
        PlayerManager.playerScoreNum = 0;
        PlayerManager.Invincible = PlayerManager.isDeathTip = NPCManager.destroyNPCBullet = false;
        UIManager.gameState = UIManager.GameState.over;
        UIManager.gameModeVal = 1;
        UIManager.PlayIntroCinematic = true;
        UIManager.isShowGameOver = UIManager.isInShop = UIManager.useSkill = false;
    }

    public void Dispose()
    {
        Console.SetOut(output);
        File.Delete(prefs);
    }

    // Loads scene 0 and runs its first second.
    protected static void Start()
    {
        Scenes.Start();
        Engine.Run(1f);
    }

    // Delivers a line as the start does, then runs a second.
    protected static void Send(string line)
    {
        Assert.Null(Program.Deliver(line.Split(' ', 3)));
        Engine.Run(1f);
    }

    // Only the tests make the payment stand-in answer paid.
    protected static void Paid() { PaymentJoy.answer = chargeIndex => 1; }

    protected static GameObject Find(string name)
    {
        foreach (GameObject go in Engine.Objects)
            if (go.active && Program.NameOf(go) == name) return go;
        return null;
    }

    protected static T Find<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    protected static List<string> Panels() { return Program.Panels(); }

    // From the start through loading to a running battle of that wave, through the shop where the
    // game offers it; from wave 2 on, without the boss when asked.
    protected static void Battle(int wave, bool boss = true)
    {
        Start();
        NPCManager.currentWaveNum = wave;
        Send("UI ShowLoading");
        if (!boss) NPCManager.enemyState = NPCManager.EnemyState.Clear;
        if (Find("Strengthen")) Send("Strengthen Exit");
    }

    // Runs frames for that long, the given step before each; returns how many of each bullet were fired.
    protected static Dictionary<string, int> Fired(float seconds, Action step = null)
    {
        Dictionary<string, int> fired = new Dictionary<string, int>();
        List<GameObject> before = null;
        for (float t = 0; t <= seconds; t += Engine.FrameTime)
        {
            List<GameObject> now = new List<GameObject>();
            foreach (GameObject go in Engine.Objects)
                if (go.active && go.GetComponent<Bullet>())
                {
                    now.Add(go);
                    if (before != null && !before.Contains(go)) fired[Program.NameOf(go)] = fired.GetValueOrDefault(Program.NameOf(go)) + 1;
                }
            before = now;
            step?.Invoke();
            Engine.Step();
        }
        return fired;
    }

    protected static List<GameObject> Active(string name)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in Engine.Objects)
            if (go.active && go.name == name + "(Clone)") found.Add(go);
        return found;
    }
}
