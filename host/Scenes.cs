// The scenes the Unity editor would have saved, which can't be had here: blank placeholders of the
// game's components (Placeholder), plus only the facts that the scripts rely on and a scene would
// hold: tags, colliders, pool prefabs at the indexes the scripts use, the tweens that panels read by
// index and the messages their tweens send when they end.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Scene indexes used by Engine.RegisterScene and Application.LoadLevel; Menu is 0, the scene
    /// loaded at start.
    /// </summary>
    public const int Menu = 0, Battle = 1, Backdrop = 2;

    // Registers the scenes and loads scene 0, as the Unity player does at start.
    public static void Start()
    {
        Engine.RegisterScene(Menu, BuildMenu);
        Engine.RegisterScene(Battle, BuildBattle);
        // The backdrop scene holds only a camera at the origin looking down +z.
        Engine.RegisterScene(Backdrop, () => MainCamera(new Vector3(0, 0, -10), Vector3.zero));
        // All builders are registered before the first load, so later LoadLevel calls for Battle
        // or Backdrop find theirs.
        Application.LoadLevel(Menu);
    }

    static GameObject MainCamera(Vector3 position, Vector3 euler)
    {
        GameObject go = new GameObject("Main Camera");
        // The MainCamera tag lets scripts find this camera by tag.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.transform.position = position;
        go.transform.eulerAngles = euler;
        return go;
    }

    // Scene 0: the persistent UI root with the panels it adds, and a camera.
    static void BuildMenu()
    {
        MainCamera(new Vector3(0, 0, -10), Vector3.zero);
        GameObject ui = new GameObject("UI");
        ui.transform.position = new Vector3(0, -1000, 0);
        UIManager manager = ui.AddComponent<UIManager>();
        ui.AddComponent<PaymentUtils>();
        ui.AddComponent<PaymentLog>();
        ui.AddComponent<AudioSource>();
        // UIManager.Awake looks this child up by name, and Program.Panels skips both this and
        // Music when listing panels.
        Child(ui, "SpecialEffect");
        GameObject music = Child(ui, "Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<SoundManager>();

        manager.backGroundPrefab = Placeholder.Prefab("BackGround");
        manager.maskPrefab = Placeholder.Prefab("Mask");
        manager.helpPrefab = Placeholder.Prefab("Help");
        manager.mainMenuPrefab = MainMenuPanel();
        manager.dayLogInPrefab = Placeholder.Prefab<DayLogIn>("DayLogIn", 5).gameObject;
        manager.levelPrefab = Placeholder.Prefab<Levels>("Levels", 30).gameObject;
        manager.selectTanksPrefab = Placeholder.Prefab<SelectTanks>("SelectTanks", 3).gameObject;
        manager.loadingPrefab = LoadingPanel();
        manager.settingPrefab = SettingPanel();
        manager.strengthenPrefab = ShopPanel(ui);
        manager.gameScenePrefab = GameScenePanel();
        manager.pausePrefab = PausePanel();
        manager.gameOverPrefab = GameOverPanel();
        manager.newTipsPrefab = Placeholder.Prefab<NewTips>("NewTips", 1).gameObject;
        manager.pubPicturePrefab = Placeholder.Prefab<PubPicture>("PubPicture", 1).gameObject;
        manager.paymentTipsPrefab = Placeholder.Prefab<PaymentTips>("PaymentTips", 1).gameObject;
        UnlockSuccess unlock = Placeholder.Prefab<UnlockSuccess>("UnlockSuccess", 8);
        // Program.Screen lists only enabled labels, so these stay out of the printout.
        foreach (UILabel label in unlock.label) label.enabled = false;
        manager.unlockSuccessPrefab = unlock.gameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T PrefabChild<T>(Component parent, string name, int count) where T : Component
    {
        T c = Placeholder.Prefab<T>(name, count);
        c.transform.parent = parent.transform;
        return c;
    }

    static T Tween<T>(GameObject go, GameObject receiver, string message, bool enabled) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.duration = 0.3f;
        tween.eventReceiver = receiver;
        tween.callWhenFinished = message;
        tween.enabled = enabled;
        return tween;
    }

    static GameObject MainMenuPanel()
    {
        MainMenu menu = Placeholder.Prefab<MainMenu>("MainMenu", 3);
        menu.enter.AddComponent<UIAnchor>();
        menu.moreGame.AddComponent<UIAnchor>();
        menu.endless.AddComponent<UIAnchor>();
        // The buttons wait at zero size for the intro's tweens.
        foreach (Transform t in menu.scaleTrans)
        {
            t.localScale = Vector3.zero;
            TweenScale intro = t.gameObject.AddComponent<TweenScale>();
            intro.from = Vector3.zero;
            intro.enabled = false;
        }
        return menu.gameObject;
    }

    static GameObject LoadingPanel()
    {
        Loading loading = Placeholder.Prefab<Loading>("Loading", 2);
        loading.enter.AddComponent<UIAnchor>();
        loading.Invicinble.AddComponent<BoxCollider>();
        loading.Invicinble.AddComponent<UISprite>();
        loading.Invicinble.AddComponent<UILabel>();
        return loading.gameObject;
    }

    static GameObject SettingPanel()
    {
        Setting setting = Placeholder.Prefab<Setting>("Setting", 2);
        foreach (LangSwitcher s in setting.switcher) s.gameObject.AddComponent<UILabel>();
        // Index 0 is the music switcher and 1 the sound switcher; LangSwitcher picks textCN or
        // textEN by UIManager.currentLang.
        setting.switcher[0].textCN = "音乐";
        setting.switcher[0].textEN = "Music";
        setting.switcher[1].textCN = "音效";
        setting.switcher[1].textEN = "Sound";
        PrefabChild<GameQuality>(setting, "GameQuality", 2);
        PrefabChild<GameMode>(setting, "GameMode", 2);
        return setting.gameObject;
    }

    // The shop slides in, and its second tween slides it out and closes it; its guide mask starts hidden.
    static GameObject ShopPanel(GameObject ui)
    {
        GameShop shop = Placeholder.Prefab<GameShop>("Strengthen", 10);
        // The order matters: the first TweenPosition slides the shop in, and the second, disabled
        // one tells the UI root "CloseStrengthen" when it finishes, which destroys the panel and
        // saves.
        Tween<TweenPosition>(shop.shop, null, null, true);
        Tween<TweenPosition>(shop.shop, ui, "CloseStrengthen", false);
        shop.maskBuyBtn.AddComponent<TweenScale>();
        // The guide mask starts hidden until the shop shows it.
        shop.mask.SetActiveRecursively(false);
        return shop.gameObject;
    }

    static GameObject GameScenePanel()
    {
        GameScene scene = Placeholder.Prefab<GameScene>("GameScene", 1);
        Placeholder.Fill(scene.gameObject.AddComponent<DeathFlash>(), 1);
        return scene.gameObject;
    }

    static GameObject PausePanel()
    {
        GamePause pause = Placeholder.Prefab<GamePause>("GamePause", 2);
        pause.pauseTP.duration = 0.3f;
        // When the pause tween ends, the pause panel gets CloseGamePause.
        pause.pauseTP.eventReceiver = pause.gameObject;
        pause.pauseTP.callWhenFinished = "CloseGamePause";
        return pause.gameObject;
    }

    // Tween 0 slides the panel in (and out on restart), 1 and 2 slide it out; each star's tween
    // shows the next star. The win and loss titles start hidden.
    static GameObject GameOverPanel()
    {
        GameOver over = Placeholder.Prefab<GameOver>("GameOver", 3);
        // Three position tweens on the same object, only the first enabled; each sends
        // CloseGameOver to the panel when it finishes.
        for (int i = 0; i < 3; i++) Tween<TweenPosition>(over.gameOver, over.gameObject, "CloseGameOver", i == 0);
        for (int i = 0; i < 3; i++)
        {
            // Stars start hidden with their tweens disabled.
            over.starSprite[i].enabled = false;
            over.starTP[i].enabled = false;
            over.starTP[i].duration = 0.3f;
            over.starTP[i].eventReceiver = over.gameObject;
            over.starTP[i].callWhenFinished = "CloseGameOver";
            over.starS[i].enabled = false;
        }
        // Index 0 is the loss title and 1 the win title.
        over.titleText = new[] { "Game Over", "Victory" };
        over.success.SetActiveRecursively(false);
        over.fault.SetActiveRecursively(false);
        over.awardTip.AddComponent<UILabel>();
        over.awardTip.AddComponent<TweenScale>().enabled = false;
        return over.gameObject;
    }

    // Scene 1: the battle field with its camera, managers, tanks, the boss and the pool.
    static void BuildBattle()
    {
        // The battle camera sits 60 up and 45 back, tilted 50 degrees down, with a CameraShake.
        MainCamera(new Vector3(0, 60, -45), new Vector3(50, 0, 0)).AddComponent<CameraShake>();
        new GameObject("GameManager").AddComponent<GameManager>();
        PlayerManager players = new GameObject("PlayerManager").AddComponent<PlayerManager>();
        // One tank per entry of UIManager.tank and the three saved attribute sets.
        players.playerPrefab = new[] { Tank("Tank0"), Tank("Tank1"), Tank("Tank2") };
        players.playerExplo = Explosion("PlayerExplosion", 1);

        NPCManager npc = new GameObject("NPCManager").AddComponent<NPCManager>();
        // NPCManager cycles these by wave: wave 1 uses pool slot 0 (Boss), wave 2 slot 1
        // (FlyingBoss), wave 3 slot 0 again.
        npc.enemyIndex = new[] { 0, 1 };
        Placeholder.Fill(npc, 2);
        // The two spawn points mirror each other across x, 70 ahead.
        npc.spawnPoints[0].position = new Vector3(-40, 0.5f, 70);
        npc.spawnPoints[1].position = new Vector3(40, 0.5f, 70);

        // Slots follow the indexes the scripts ask ObjectBuffer for; unused slots stay null.
        GameObject[] pool = new GameObject[39];
        pool[0] = Boss("Boss", false);
        pool[1] = Boss("FlyingBoss", true);
        pool[12] = Placeholder.Prefab<Prompt>("Explosion2", 1).gameObject;
        pool[12].GetComponent<Prompt>().desTime = 1f;
        pool[24] = Bullet("FlyGuide", false, 25, 5, global::Bullet.MoveWay.lookAtPlayer);
        pool[25] = Bullet("FlyMiddle", false, 30, 4, global::Bullet.MoveWay.line);
        pool[26] = Bullet("FlyOuter", false, 35, 3, global::Bullet.MoveWay.line);
        pool[28] = Scorch("Scorch1");
        pool[29] = Scorch("Scorch2");
        // Slot 30 matches weapons.attribute.bullet and slot 31 matches weapons.skillBullet set in
        // Tank.
        pool[30] = Bullet("PlayerBullet", true, 80, 3, global::Bullet.MoveWay.line);
        SkillBullet skill = Placeholder.Prefab<SkillBullet>("SkillBullet", 1);
        skill.gameObject.AddComponent<BoxCollider>();
        skill.Explosion = Explosion("SkillExplosion", 0);
        pool[31] = skill.gameObject;
        pool[36] = Bullet("Outer", false, 30, 3, global::Bullet.MoveWay.line);
        pool[37] = Bullet("Guide", false, 25, 5, global::Bullet.MoveWay.lookAtPlayer);
        pool[38] = Bullet("Middle", false, 30, 4, global::Bullet.MoveWay.line);
        new GameObject("ObjectBuffer").AddComponent<ObjectBuffer>().prefabs = pool;
    }

    // An explosion that removes itself, with parts blank effects.
    static GameObject Explosion(string name, int parts)
    {
        return Placeholder.Prefab<ExploControl>(name, parts).gameObject;
    }

    static GameObject Scorch(string name)
    {
        GameObject go = Placeholder.Prefab<TexAnima>(name, 1).gameObject;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Bullet(string name, bool isPlayer, float speed, float damage, Bullet.MoveWay way)
    {
        Bullet bullet = Placeholder.Prefab<Bullet>(name, 1);
        bullet.gameObject.AddComponent<MeshRenderer>();
        bullet.gameObject.AddComponent<BoxCollider>();
        bullet.isPlayer = isPlayer;
        bullet.speed = speed;
        bullet.damage = damage;
        bullet.destroyTime = 1.5f;
        bullet.way = way;
        // One hit explosion serves as both the spark and the self-destruction effect.
        bullet.selfDestruction = bullet.spark = Explosion(name + "Hit", 0);
        return bullet.gameObject;
    }

    static GameObject Boss(string name, bool canFly)
    {
        Boss boss = Placeholder.Prefab<Boss>(name, 2);
        // The Enemy tag is what Program.Screen uses to list enemies.
        boss.tag = "Enemy";
        boss.canFly = canFly;
        boss.maxHealth = 1000;
        // A 10 by 8 by 10 collider gives the boss a hit box without a mesh.
        boss.gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 8, 10);
        boss.gameObject.AddComponent<MeshRenderer>();
        boss.gameObject.AddComponent<MaterialFlash>();
        boss.explosions = Explosion("BossExplosion", 1).transform;
        return boss.gameObject;
    }

    // The player's tank: hull, turret with the guns, smoke, joysticks.
    static Transform Tank(string name)
    {
        GameObject tank = Placeholder.Prefab(name);
        // Tagged PC, unlike enemies, which are tagged Enemy.
        tank.tag = "PC";
        // Gravity is off, so the tank stays at the height it is placed.
        tank.AddComponent<Rigidbody>().useGravity = false;
        tank.AddComponent<BoxCollider>().size = new Vector3(6, 4, 8);
        tank.AddComponent<MeshRenderer>();
        tank.AddComponent<MaterialFlash>();
        TankMovementMotor motor = tank.AddComponent<TankMovementMotor>();
        Placeholder.Fill(motor, 1);
        Weapons weapons = tank.AddComponent<Weapons>();
        Placeholder.Fill(weapons, 4);
        weapons.attribute.bullet = 30;
        weapons.skillBullet = 31;
        for (int i = 0; i < weapons.attribute.bulletPos.Length; i++)
        {
            weapons.attribute.bulletPos[i].parent = motor.weapons;
            // x = i - 1.5 centres the muzzles on the turret's axis; with four they sit at -1.5,
            // -0.5, 0.5 and 1.5, each 1 up and 4 ahead.
            weapons.attribute.bulletPos[i].localPosition = new Vector3(i - 1.5f, 1, 4);
        }
        TankMoveController controller = tank.AddComponent<TankMoveController>();
        Placeholder.Fill(controller, 1);
        controller.motor = motor;
        controller.character = tank.transform;
        // The left and right sticks share one pad prefab and one background prefab.
        controller.joystickPrefabl = controller.joystickPrefabr = Joystick(true);
        controller.joystickbgPrefabl = controller.joystickbgPrefabr = Joystick(false);
        Placeholder.Prefab("Smoke").transform.parent = tank.transform;
        return tank.transform;
    }

    static GameObject Joystick(bool pad)
    {
        GameObject go = Placeholder.Prefab(pad ? "Joystick" : "JoystickBackground");
        go.AddComponent<GUITexture>();
        // Only the pad gets the Joystick script; the background has just its texture.
        if (pad) go.AddComponent<Joystick>();
        return go;
    }
}
