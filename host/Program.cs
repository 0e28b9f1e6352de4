// The start: does the Unity player's part. It loads scene 0, then reads one line at a time from
// standard input, delivers it as a tap, key or touch would, runs a second of frames and prints the
// screen. Lines:
//   <object> <message> [<argument>]   send a button's message to the active object of that name
//   key <KeyCode>                      press a key for a frame
//   touch <finger> <x> <y>             put a finger on the screen there, or move it
//   release <finger>                   lift the finger
//   wait <seconds>                     run frames
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Start();
        Engine.Run(1f);
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            string problem = Deliver(line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
            if (problem != null) Console.WriteLine(problem);
            Engine.Run(1f);
            Console.WriteLine(Screen());
        }
    }

    // The buttons of the scene: what a tap can send, as "<object> <message>", or with the only
    // argument that button sends.
    static readonly HashSet<string> Buttons = new HashSet<string>
    {
        "UI ShowLevel", "UI ShowSetting", "UI ShowMainMenu", "UI ShowSelectTanks", "UI ShowLoading", "UI ShowPause", "UI ClosePause",
        "UI ShowStrengthen shopButton", "UI onBuyTankClick", "UI onFullAttributeClick", "UI onTreatureClick", "UI onDoubleGoldClick",
        "UI onInvincibleClick", "DayLogIn ReceiveRewards", "MainMenu changeChildMenu", "Levels SelectLevel", "SelectTanks SelectTank",
        "SelectTanks OnStronggerClick", "Loading OnInvicinbleClick", "Strengthen AttributeChange", "Strengthen ShopReset", "Strengthen Exit",
        "GamePause PausePanel", "GamePause buyBuffer", "GameOver PausePanel", "Setting ChangeLang", "Setting SetQuality",
        "GameQuality SetQuality", "GameMode SelectGameMode", "PubPicture OnPicClick", "PubPicture OnCloseClick",
        "PaymentTips surePayment", "PaymentTips notPayment", "NewTips CloseThis"
    };

    static CultureInfo Invariant { get { return CultureInfo.InvariantCulture; } }

    // Delivers one line; returns why it could not, or null.
    public static string Deliver(string[] words)
    {
        float x, y, seconds;
        int finger;
        switch (words[0])
        {
            case "key":
                KeyCode key;
                if (words.Length < 2 || !Enum.TryParse(words[1], out key)) return "no such key; keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)));
                Input.Press(key);
                return null;
            case "touch":
                string[] xy = words.Length == 3 ? words[2].Split(' ') : new string[0];
                if (xy.Length != 2 || !int.TryParse(words[1], out finger) || !float.TryParse(xy[0], NumberStyles.Float, Invariant, out x)
                    || !float.TryParse(xy[1], NumberStyles.Float, Invariant, out y)) return "usage: touch <finger> <x> <y>";
                Input.SetTouch(finger, x, y);
                return null;
            case "release":
                if (words.Length < 2 || !int.TryParse(words[1], out finger)) return "usage: release <finger>";
                Input.Release(finger);
                return null;
            case "wait":
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, Invariant, out seconds)) return "usage: wait <seconds>";
                Engine.Run(seconds);
                return null;
        }
        if (words.Length < 2) return "usage: <object> <message> [<argument>]";
        string line = string.Join(" ", words);
        if (!Buttons.Contains(words[0] + " " + words[1]) && !Buttons.Contains(line)) return line + " is not a button of the scene";
        return Send(words[0], words[1], words.Length > 2 ? words[2] : null);
    }

    public static string NameOf(GameObject go) { return go.name.Replace("(Clone)", ""); }

    // Sends the message to the first active object of that name that has it, the argument made
    // into what the method takes: a GameObject of that name (a tapped button), a number or a text.
    static string Send(string objectName, string message, string argument)
    {
        bool found = false;
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.active || NameOf(go) != objectName) continue;
            found = true;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.Method(b.GetType(), message);
                if (m == null) continue;
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 0)
                {
                    go.SendMessage(message);
                    return null;
                }
                if (argument == null) return message + " takes an argument (" + parameters[0].ParameterType.Name + ")";
                Type type = parameters[0].ParameterType;
                if (type == typeof(GameObject))
                {
                    GameObject button = new GameObject(argument);
                    go.SendMessage(message, button);
                    UnityEngine.Object.Destroy(button);
                    return null;
                }
                try
                {
                    go.SendMessage(message, Convert.ChangeType(argument, type, Invariant));
                }
                catch (FormatException)
                {
                    return message + " takes a " + type.Name + ", not " + argument;
                }
                return null;
            }
        }
        return found ? "nothing on " + objectName + " answers " + message : "no active object named " + objectName;
    }

    // The names of the active panels under the UI root.
    public static List<string> Panels()
    {
        List<string> panels = new List<string>();
        if (UIManager.UIMANAGER)
            foreach (Transform panel in UIManager.UIMANAGER.transform)
                if (panel.gameObject.active && panel.name != "SpecialEffect" && panel.name != "Music") panels.Add(NameOf(panel.gameObject));
        return panels;
    }

    // The active panels, each active label's text, and in battle the player's HP and score.
    public static string Screen()
    {
        StringBuilder s = new StringBuilder("--- " + UIManager.gameState + ", t=" + Time.time.ToString("F1", Invariant) + "s\n");
        s.Append("panels: ").Append(string.Join(", ", Panels())).Append('\n');
        foreach (GameObject go in Engine.Objects)
        {
            UILabel label = go.active ? go.GetComponent<UILabel>() : null;
            if (label != null && label.enabled && label.text != "") s.Append("  ").Append(NameOf(go)).Append(": ").Append(label.text).Append('\n');
        }
        if (PlayerManager.playerTransform)
        {
            s.Append("tank HP ").Append(PlayerManager.playerHP.ToString("F0", Invariant)).Append(", score ").Append(PlayerManager.playerScoreNum)
                .Append(", at ").Append(PlayerManager.playerTransform.position).Append(", turret ").Append(PlayerManager.WeaponsScript.GetComponent<TankMovementMotor>().weapons.eulerAngles.y.ToString("F0", Invariant));
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) s.Append(", ").Append(NameOf(enemy)).Append(" at ").Append(enemy.transform.position);
            s.Append('\n');
        }
        return s.ToString();
    }
}
