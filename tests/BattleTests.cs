/*
 * Battle tests drive a running battle through the harness and check the player tank, its weapons,
 * bullets and bosses. Each test uses PlayerPrefs, static game fields and simulated touches to set
 * up its case. It then advances time with Engine.Step or Engine.Run and reads the results off
 * transforms, health-bar scales, active clones and bullet counts. Spawn and Hold build on Battle
 * and Fired so the boss tests can place a boss at a set distance and count what it shoots. Every
 * test ends by checking that nothing went through Debug.LogError.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        // Allows half a unit of error; the failure message prints both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.5f, expected + " != " + actual);
    }

    [Fact]
    public void TankSpawnsJoysticksDriveHullAndTurretAndTheCameraFollowsWithinBounds()
    {
        Battle(2, false);
        Transform tank = PlayerManager.playerTransform, camera = Camera.main.transform;
        TankMovementMotor motor = tank.GetComponent<TankMovementMotor>();
        Assert.Equal(100, PlayerManager.playerHP);
        Vector3 offset = camera.position - tank.position;
        // Fingers down on the pads' centres, then pushed: left up-right, right to the right.
        Input.SetTouch(0, 132, 104);
        Input.SetTouch(1, 688, 104);
        // One frame between the touches is needed so each finger is first seen as Began. A second
        // SetTouch in the same frame would overwrite it as Moved.
        Engine.Step();
        // The left finger moves by (60, 60) and the right by (60, 0). x and z should therefore
        // grow together, and the turret should turn to 90 degrees.
        Input.SetTouch(0, 192, 164);
        Input.SetTouch(1, 748, 104);
        Engine.Run(1f);
        Assert.InRange(tank.position.x, 8f, 15f);
        Assert.Equal(tank.position.x, tank.position.z, 2);
        Assert.InRange(motor.armors.eulerAngles.y, 35f, 46f);
        Assert.Equal(90f, motor.weapons.eulerAngles.y, 1);
        Input.Release(0);
        Input.Release(1);
        Engine.Run(0.5f);
        // After the fingers lift, the camera catches up and keeps the offset it had at the start.
        Near(tank.position + offset, camera.position);
        tank.position = new Vector3(-100, 0.5f, 90);
        Engine.Run(0.5f);
        // Judging by these two checks, the point the camera follows is clamped to x between -77
        // and 77 and z between -60 and 38.
        Near(new Vector3(-77, 0.5f, 38) + offset, camera.position);
        tank.position = new Vector3(100, 0.5f, -90);
        Engine.Run(0.5f);
        Near(new Vector3(77, 0.5f, -60) + offset, camera.position);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void HitsCostHpSmokeAtHalfWarningAtAFifthAndDeathEndsTheGameOrOffersARevive(int version)
    {
        PlayerPrefs.SetInt("isVersion", version);
        PlayerPrefs.SetInt("ArmorLevel0", 4);
        Battle(2, false);
        GameObject smoke = PlayerManager.playerTransform.FindChild("Smoke").gameObject;
        // Object 36 is the prefab the bullet test below uses as its enemy bullet; here it is
        // spawned on the tank.
        ObjectBuffer.InstantiateObject(36, PlayerManager.playerTransform.position, Quaternion.identity);
        Engine.Step();
        // 100 - 3.3 * 0.9 * 0.75 = 100 - 2.2275, which leaves about 97.77.
        Assert.Equal(100 - (3 + 2 * 0.15f) * 0.9f * 0.75f, PlayerManager.playerHP, 3);
        Assert.False(smoke.active);
        // 50 more leaves about 47.77, under half, so the smoke shows. It is not yet under a fifth.
        PlayerManager.ApplyNPCDamage(50);
        Assert.True(smoke.active);
        Assert.False(PlayerManager.isDeathTip);
        // 30 more leaves about 17.77, under 20. The death tip and its flash need one step to
        // appear.
        PlayerManager.ApplyNPCDamage(30);
        Engine.Step();
        Assert.True(PlayerManager.isDeathTip);
        Assert.True(Find<DeathFlash>("GameScene").deadthSprite.alpha > 0);
        // The last 20 take HP below zero, so the tank is hidden and its explosions spawn.
        PlayerManager.ApplyNPCDamage(20);
        Engine.Step();
        Assert.False(PlayerManager.playerTransform.gameObject.active);
        Assert.NotEmpty(Active("PlayerExplosion"));
        Assert.NotEmpty(Active("Explosion2"));
        // The game-over panel must not come before 0.9 s, and it must have come by 1.1 s.
        Engine.Run(0.9f);
        Assert.DoesNotContain("GameOver", Panels());
        Engine.Run(0.2f);
        // Once the version is bought, a revive is offered instead.
        Assert.Equal(version == 0, Panels().Contains("GameOver"));
        Assert.Equal(version == 1, Panels().Contains("PubPicture"));
        Assert.Equal(version == 0 ? UIManager.GameState.GameOver : UIManager.GameState.Buy, UIManager.gameState);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WeaponsAimAtTheNearestEnemyAndFireAtTheUpgradedSpeedAndDamage()
    {
        PlayerPrefs.SetInt("weaponsLevel0", 4);
        PlayerPrefs.SetInt("attackSpeedLevel0", 10);
        Battle(2, false);
        Engine.Run(2f); // past a new boss's low-life turn
        PlayerManager.playerTransform.collider.enabled = false;
        // Object 0 is a Boss. The far one sits 60 units behind the tank's start and the near one
        // 20 units ahead.
        Boss far = ObjectBuffer.InstantiateObject(0, new Vector3(0, 0.5f, -60), Quaternion.identity).GetComponent<Boss>();
        Boss near = ObjectBuffer.InstantiateObject(0, new Vector3(0, 0.5f, 20), Quaternion.identity).GetComponent<Boss>();
        Engine.Step();
        far.enabled = false; // stays there
        Engine.Run(0.5f);
        Assert.Same(near.transform, PlayerManager.instance.playerTarget);
        // The damage taken, read off the near boss's health bar, over a second.
        Transform bar = Assert.Single(UIManager.SpecialEffect.transform.Cast<Transform>());
        float Damage(float seconds)
        {
            float before = bar.localScale.x;
            Engine.Run(seconds);
            // Treats a full bar as 50 wide. For example, a bar shrinking from 50 to 40 on a boss
            // with maxHealth 1000 gives 200.
            return (before - bar.localScale.x) / 50 * near.maxHealth;
        }
        // Between 129.6 and 144 a second at these upgrade levels.
        Assert.InRange(Damage(1f), 36 * 3.6f, 40 * 3.6f);
        NPCManager.currentWaveNum = 1; // the first wave's fixed damage
        // With wave 1 set, the same second must deal 360 to 400.
        Assert.InRange(Damage(1f), 360, 400);
        // Moved to z -100, the near boss is now farther than the far one at -60, so the target
        // switches after one step.
        near.transform.position = new Vector3(0, 0.5f, -100);
        Engine.Step();
        Assert.Same(far.transform, PlayerManager.instance.playerTarget);
        // With normal fire off, the only damage in the next second comes from the two skill
        // bullets, 200 in all.
        PlayerManager.WeaponsScript.enabled = false;
        Engine.Run(0.5f);
        PlayerManager.WeaponsScript.Skill();
        Assert.Equal(2, Active("SkillBullet").Count);
        Assert.Equal(200, Damage(1f), 1);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BulletsEndOutOfRangeAfterTheirTimeOrWhenEnemyBulletsAreCleared()
    {
        Battle(2, false);
        // Until this flag is set below, the enemy bullet must survive.
        NPCManager.destroyNPCBullet = false; // a spawn resets it, and no boss spawns here
        // Object 30, placed at x 129 and facing +x, is gone after one step.
        GameObject edge = ObjectBuffer.InstantiateObject(30, new Vector3(129, 1, 0), Quaternion.Euler(0, 90, 0));
        Engine.Step();
        Assert.False(edge.active);
        GameObject up = ObjectBuffer.InstantiateObject(30, new Vector3(0, 10, 0), Quaternion.Euler(-90, 0, 0));
        GameObject enemy = ObjectBuffer.InstantiateObject(36, new Vector3(0, 10, 0), Quaternion.Euler(-90, 0, 0));
        // Both bullets, flying up from y 10, are still alive after 1.4 s.
        Engine.Run(1.4f);
        Assert.True(up.active && enemy.active);
        NPCManager.destroyNPCBullet = true;
        // Setting the flag clears only the enemy bullet within one step. The tank's bullet then
        // ends by time within 0.2 s.
        Engine.Step();
        Assert.True(up.active);
        Assert.False(enemy.active);
        Engine.Run(0.2f);
        Assert.False(up.active);
        Assert.Empty(Engine.errors);
    }

    // A boss of that wave, with the tank out of its way; a boss starts in its low-life state, which
    // ends 5 s into the game.
    static Boss Spawn(int wave)
    {
        Battle(wave, false);
        PlayerManager.WeaponsScript.enabled = false;
        PlayerManager.playerTransform.collider.enabled = false;
        NPCManager.enemyState = NPCManager.EnemyState.NPCUnits;
        // Start, the loading line and, where offered, the shop have already run 2 or 3 s. These 3
        // s reach the 5 s the comment above gives.
        Engine.Run(3f);
        // Odd waves bring a Boss, even waves a FlyingBoss.
        return Find<Boss>(wave % 2 == 1 ? "Boss" : "FlyingBoss");
    }

    // Keeps the boss that far in front of the tank; returns how many of each bullet it fired.
    static Dictionary<string, int> Hold(Boss boss, float distance, float seconds)
    {
        // Resets the position before every frame, so the boss's own movement never changes the
        // distance.
        return Fired(seconds, () => boss.transform.position = new Vector3(0, 0.5f, distance));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void BossHealthScalesWithWaveAndModeAndItsDeathExplodesByQualityAndScores(int quality)
    {
        PlayerPrefs.SetInt("quality", quality);
        // Mode 2 with wave 3 gives this boss 2480 health, as the numbers below show.
        UIManager.gameModeVal = 2;
        Boss boss = Spawn(3);
        boss.gameObject.SendMessage("ApplyPlayDamage", 1240f);
        Engine.Step();
        Transform bar = Assert.Single(UIManager.SpecialEffect.transform.Cast<Transform>());
        // 1240 of 2480 leaves the 50-wide bar at 25.
        Assert.Equal(25f, bar.localScale.x, 3);
        boss.gameObject.SendMessage("ApplyPlayDamage", 1239f);
        Assert.True(boss.gameObject.active);
        Assert.Equal(0, PlayerManager.playerScoreNum);
        // 1240 + 1239 = 2479 leaves it alive with no score. The last 1 reaches 2480, which kills
        // it and scores 100.
        boss.gameObject.SendMessage("ApplyPlayDamage", 1f);
        Assert.False(boss.gameObject.active);
        Assert.Equal(100, PlayerManager.playerScoreNum);
        Engine.Step();
        // The bar is destroyed with the boss, so the Unity Object reads false.
        Assert.False(bar);
        Assert.NotEmpty(Active("BossExplosion"));
        // Quality 0 adds two of these effects, and quality 1 adds none.
        Assert.Equal(quality == 0 ? 2 : 0, Active("Explosion2").Count + Active("Scorch1").Count + Active("Scorch2").Count);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(3, "")]
    [InlineData(2, "Fly")]
    public void BossFliesMovesOrShootsByDistanceAndAFlyerAtHalfHealthHidesForFiveSeconds(int wave, string fly)
    {
        Boss boss = Spawn(wave);
        // Each untimed Hold lets the boss settle at the new distance before the counted one.
        Hold(boss, 60, 0.6f);
        // At 60 units only the middle bullet is fired. The flyer's collider is off at that range,
        // and the ground boss's stays on.
        Assert.Equal(new[] { fly + "Middle" }, Hold(boss, 60, 2f).Keys);
        Assert.Equal(fly == "", boss.collider.enabled);
        Hold(boss, 35, 0.6f);
        Assert.Equal(new[] { fly + "Middle" }, Hold(boss, 35, 2f).Keys);
        Assert.True(boss.collider.enabled);
        Hold(boss, 20, 0.6f);
        // At 20 units exactly two kinds are fired: 16 to 22 outer bullets and 2 to 4 guided ones
        // in 2 s.
        Dictionary<string, int> fired = Hold(boss, 20, 2f);
        Assert.Equal(2, fired.Count);
        Assert.InRange(fired[fly + "Outer"], 16, 22);
        Assert.InRange(fired[fly + "Guide"], 2, 4);
        Assert.True(boss.collider.enabled);
        boss.gameObject.SendMessage("ApplyPlayDamage", boss.maxHealth / 2);
        // After half its health is taken, a flyer's collider is still off 4.5 s later and back on
        // by 5.5 s. A ground boss's stays on throughout.
        Hold(boss, 20, 4.5f);
        Assert.Equal(fly == "", boss.collider.enabled);
        Hold(boss, 20, 1f);
        Assert.True(boss.collider.enabled);
        Assert.Empty(Engine.errors);
    }
}
