/*
 * Effect tests build blank prefabs with Placeholder, set the fields the scene would have set, and
 * instantiate them. The effect scripts' Awake therefore sees those values. One test then runs time
 * in 0.4 s slices and checks the state of each timed effect at each cut. The other checks effects
 * that follow the game state, the language, a type string or the screen layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    // An instance of a blank prefab, so Awake runs after the prefab's fields are set.
    static T Make<T>(T prefab) where T : Component { return ((GameObject)UnityEngine.Object.Instantiate(prefab.gameObject)).GetComponent<T>(); }

    [Fact]
    public void TimedEffectsPlayAndEndThemselves()
    {
        Battle(2, false);
        Camera cam = Camera.main;
        // Arrays get two elements, so point holds two blank child transforms named point0 and
        // point1.
        Line linePrefab = Placeholder.Prefab<Line>("Line", 2);
        // Fill sets only serialized fields, so the mesh components are added by hand.
        linePrefab.gameObject.AddComponent<MeshFilter>();
        linePrefab.gameObject.AddComponent<MeshRenderer>();
        linePrefab.point[1].localPosition = new Vector3(0, 0, 30);
        Line line = Make(linePrefab);
        TexAnima scorch = ObjectBuffer.InstantiateObject(28, Vector3.zero, Quaternion.identity).GetComponent<TexAnima>();
        ExploControl exploPrefab = Placeholder.Prefab<ExploControl>("Explo", 2);
        for (int i = 0; i < 2; i++)
        {
            exploPrefab.ambientEmitters[i].gameObject.name = "Part" + i;
            // Part0 is delayed 0.5 s and Part1 1 s. Part0 is raised by 2, and Part1 has an emitter
            // that lives 1 s.
            exploPrefab.ambientEmitters[i].delay = 0.5f * (i + 1);
        }
        exploPrefab.ambientEmitters[0].yOffset = 2;
        exploPrefab.ambientEmitters[1].gameObject.AddComponent<ParticleEmitter>().maxEnergy = 1;
        ExploControl explo = (ExploControl)UnityEngine.Object.Instantiate(exploPrefab, new Vector3(5, 0, 0), Quaternion.identity);
        GameObject prompt = ObjectBuffer.InstantiateObject(12, Vector3.zero, Quaternion.identity); // one second

        CameraShake.instance.StartShake();
        Engine.Run(0.4f);
        // At 0.4 s the shake has moved the camera off the full-screen rect; by 2.4 s it is back.
        Assert.NotEqual(new Rect(0, 0, 1, 1), cam.rect);
        // Two triangles span the four vertices, and the checks below put each point midway between
        // a pair of vertices.
        Assert.Equal(new[] { 2, 0, 3, 3, 0, 1 }, line.GetComponent<MeshFilter>().mesh.triangles);
        Assert.Equal(new Vector2(1, 1), line.GetComponent<MeshFilter>().mesh.uv[3]);
        Vector3[] v = line.GetComponent<MeshFilter>().mesh.vertices;
        Assert.Equal(line.point[0].position, (v[0] + v[1]) * 0.5f);
        Assert.Equal(line.point[1].position, (v[2] + v[3]) * 0.5f);
        Material scorchMaterial = scorch.renderer.material;
        // Texture scale 0.33 cuts the texture into a 3x3 sheet. The offset must land on one of its
        // nine cells.
        Assert.Equal(new Vector2(0.33f, 0.33f), scorchMaterial.GetTextureScale("_MainTex"));
        Vector2 cell = scorchMaterial.GetTextureOffset("_MainTex");
        Assert.Contains(Math.Round(cell.x, 2), new[] { 0, 0.33, 0.66 });
        Assert.Contains(Math.Round(cell.y, 2), new[] { 0.67, 0.34, 0.01 });
        Assert.InRange(line.renderer.material.color.a, 0.1f, 0.9f);
        Assert.Empty(Active("Part0"));

        Engine.Run(0.4f);
        // At 0.8 s Part0 has spawned at the explosion's (5, 0, 0) raised by 2; Part1 has not yet
        // spawned.
        Assert.Equal(new Vector3(5, 2, 0), Active("Part0")[0].transform.position);
        Assert.Empty(Active("Part1"));
        Assert.True(prompt.active);
        Engine.Run(0.4f);
        // The one-second prompt is gone by 1.2 s. Turning it back on restarts its time, so it is
        // still shown 0.4 s later.
        Assert.False(prompt.active);
        prompt.active = true;
        Engine.Run(0.4f);
        Assert.True(prompt.active);

        Engine.Run(0.8f);
        // At 2 s the line has destroyed itself and its child point1, while the explosion object
        // remains until 2.4 s.
        Assert.False(line);
        Assert.Null(Find("point1"));
        Assert.Single(Active("Part1"));
        Assert.True(explo);
        Engine.Run(0.4f);
        Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
        Assert.False(explo);

        Engine.Run(5f);
        // At 7.4 s the scorch is fading; by 9.9 s it is deactivated but not destroyed.
        Assert.InRange(scorchMaterial.color.a, 0.01f, 0.5f);
        Engine.Run(2.5f);
        Assert.False(scorch.gameObject.active);
        Assert.True(scorch);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EffectsFollowStateLanguageAndType()
    {
        PlayerPrefs.SetString("lang", "English");
        Battle(2);
        // Battle with its boss in wave 2 brings the FlyingBoss, whose muzzle is checked next to
        // the tank's.
        MuzzleFlashAnimate tankFlash = PlayerManager.WeaponsScript.attribute.muzzle[0], bossFlash = Find<Boss>("FlyingBoss").muzzle[0];
        SpecialEffect warnPrefab = Placeholder.Prefab<SpecialEffect>("Warn", 1);
        warnPrefab.type = "warn";
        SpecialEffect warn = Make(warnPrefab);
        SpecialEffect bossPrefab = Placeholder.Prefab<SpecialEffect>("BossBar", 1);
        bossPrefab.type = "boss";
        SpecialEffect boss = Make(bossPrefab);
        UIViewport viewPrefab = Placeholder.Prefab<UIViewport>("Viewport", 1);
        viewPrefab.gameObject.AddComponent<Camera>();
        viewPrefab.fullSize = 2;
        // Seen from the origin (60 degrees, 800x480), these corners sit at screen (100,420) and (500,300).
        viewPrefab.topLeft.position = new Vector3(-7.2168784f, 4.330127f, 10);
        viewPrefab.bottomRight.position = new Vector3(2.4056261f, 1.4433757f, 10);
        Camera view = Make(viewPrefab).camera;
        UnlockTip tipPrefab = Placeholder.Prefab<UnlockTip>("UnlockTip", 8);
        // All eight labels start disabled; after Awake only label 6 is on for type Invincible.
        for (int i = 0; i < 8; i++) tipPrefab.tipLabel[i].enabled = false;
        tipPrefab.type = "Invincible";
        UnlockTip tip = Make(tipPrefab);
        ChangeSpriteSize sizePrefab = Placeholder.Prefab<ChangeSpriteSize>("Button", 1);
        sizePrefab.sizeCN = new Vector3(120, 40, 1);
        sizePrefab.sizeEN = new Vector3(160, 40, 1);
        ChangeSpriteSize size = Make(sizePrefab);

        SortedSet<string> names = new SortedSet<string>();
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            names.Add(warn.warnSprite.spriteName);
        }
        // Over ten frames the warning sprite alternates between the two English frames.
        Assert.Equal(new[] { "UI_TextEffect_Warning_EN01", "UI_TextEffect_Warning_EN02" }, names);
        Assert.Equal(new Vector3(0, -69, 0), warn.transform.localPosition);
        Assert.Equal(new Vector3(0, 106, 0), boss.transform.localPosition);
        foreach (MuzzleFlashAnimate flash in new[] { tankFlash, bossFlash })
        {
            Assert.NotEqual(Vector3.one, flash.transform.localScale);
            Assert.InRange(flash.transform.localEulerAngles.z, 0.01f, 90f);
        }
        Rect r = view.rect;
        // 100/800 = 0.125, 300/480 = 0.625, 400/800 = 0.5 and 120/480 = 0.25. The expected size
        // 0.5 is a quarter of fullSize 2.
        Assert.Equal(new[] { 0.125f, 0.625f, 0.5f, 0.25f, 0.5f }, new[] { r.x, r.y, r.width, r.height, view.orthographicSize }.Select(f => MathF.Round(f, 4)));
        Assert.Equal(new[] { 6 }, Enumerable.Range(0, 8).Where(i => tip.tipLabel[i].enabled));
        Assert.Equal(size.sizeEN, size.transform.localScale);
        // English picks sizeEN, and the collider takes its x and y with z 0.
        Assert.Equal(new Vector3(160, 40, 0), size.thisCollider.size);

        UIManager.currentLang = "Chinese";
        size.gameObject.active = false;
        // Deactivating and reactivating applies the new language at once.
        size.gameObject.active = true;
        Assert.Equal(size.sizeCN, size.transform.localScale);
        Engine.Run(0.1f);
        Assert.StartsWith("UI_TextEffect_Warning_CN0", warn.warnSprite.spriteName);
        // A muzzle whose fire is off rests.
        PlayerManager.WeaponsScript.enabled = false;
        tankFlash.fireRender.enabled = false;
        Vector3 scale = tankFlash.transform.localScale;
        Engine.Step();
        // With normal fire off and its fire renderer off, the muzzle keeps its scale.
        Assert.Equal(scale, tankFlash.transform.localScale);
        Engine.Run(2f);
        Assert.False(warn);
        // The warning removes itself within 2 s, but the boss bar stays until the game state
        // becomes over.
        Assert.True(boss);
        UIManager.gameState = UIManager.GameState.over;
        Engine.Step();
        Assert.False(boss);
    }
}
