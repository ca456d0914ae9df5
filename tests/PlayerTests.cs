/*
 * Checks the player's own movement and meters with the spawner and ghost switched off: running,
 * turning, jumping, dashing, the step-by-step draining of pending health, energy and score, the
 * spinning health pack and the reset when falling out of bounds. Pending values move by a fixed
 * amount each step, so the expected numbers follow from step counts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : World
{
    Vector3 Position { get { return Player.transform.position; } }

    [Fact]
    public void RunsTurnsJumpsAndLands()
    {
        Arcade();
        Quiet();
        float x = Position.x;
        Run("axis Horizontal -1", "20");
        Assert.True(Position.x < x - 1);
        // Facing left is rotation 0 and facing -1; facing right is rotation 180.
        Assert.Equal(0f, Player.transform.rotation.eulerAngles.y);
        Assert.Equal(-1f, Player.facing);

        x = Position.x;
        Run("axis Horizontal 1", "20");
        Assert.True(Position.x > x + 1);
        Assert.Equal(180f, Player.transform.rotation.eulerAngles.y);

        Run("axis Horizontal 0", "hold Jump", "10");
        Assert.True(Position.y > 1);
        Assert.False(Player.grounded);
        Run("release Jump", "100");
        // 100 steps are enough to land back at height 0.
        Assert.Equal(0f, Position.y, 2);
        Assert.True(Player.grounded);
    }

    [Fact]
    public void ShieldHoldsTheFacingAndALandAboveStopsTheJump()
    {
        Arcade();
        Quiet();
        // While the shield is held, pushing left does not turn the player, who keeps facing right.
        Run("hold BasicDefense", "axis Horizontal -1", "20", "axis Horizontal 0", "release BasicDefense");
        Assert.Equal(1f, Player.facing);
        Assert.Equal(180f, Player.transform.rotation.eulerAngles.y);

        Player.transform.position = new Vector3(8, 0, 0);
        float top = 0;
        Run("hold Jump", "1", "release Jump");
        for (int i = 0; i < 40; i++)
        {
            Run("1");
            // Tracks the head as position plus 1.8; above x 8 something stops it at height 4.
            top = System.Math.Max(top, Position.y + 1.8f);
        }
        Assert.True(top <= 4.001f);
        Assert.True(top > 3.9f);
    }

    [Fact]
    public void DashesAlongTheFacingAndSwapsTheTrailAfterTheCooldown()
    {
        Arcade();
        Quiet();
        float x = Position.x;
        Run("hold Dodge", "1", "release Dodge", "10");
        Assert.True(Position.x > x + 1.5f);
        Image cd = Find<Image>("HUD_Dash CD");
        Assert.True(cd.fillAmount > 0.5f);

        Run("20");
        x = Position.x;
        Run("hold Dodge", "1", "release Dodge", "10");
        // A second dash 20 steps later is still on cooldown and barely moves the player.
        Assert.True(Position.x < x + 0.1f);

        Run("60");
        Assert.True(cd.fillAmount <= 0);
        Run("hold Dodge", "1", "release Dodge", "5");
        // After the cooldown a new dash leaves one trail and one trail mesh, replacing the earlier
        // ones.
        Assert.Single(Host.Scene(), go => go.name == "DashTrail(Clone)");
        Assert.Single(Host.Scene(), go => go.name == "_XWeaponTrailMesh: DashTrail(Clone)");
    }

    [Fact]
    public void MetersMoveAStepAtATimeAndFillTheHud()
    {
        Arcade();
        Quiet();
        Player.health_d_v_left = 10;
        Run("1");
        // 10 pending damage drains at 1.25 per step: 98.75 after one step, 90 after eight, filling
        // the HUD bar to 0.9.
        Assert.Equal(98.75f, Player.player_HP);
        Run("7");
        Assert.Equal(90f, Player.player_HP);
        Assert.Equal(0.9f, Find<Image>("0").fillAmount, 4);

        Player.energy_d_v_left = 20;
        // 20 pending energy loss brings energy to 80, and regeneration only resumes after the
        // wait, raising it past 80 in the next 10 steps.
        Run("16", "70");
        Assert.Equal(80f, Player.pl_S_Energy_);
        Run("10");
        Assert.True(Player.pl_S_Energy_ > 80f);

        Player.health_u_v_left = 5;
        Run("4");
        // 5 pending health arrives in 4 steps at 1.25 each.
        Assert.Equal(95f, Player.player_HP);

        Player.score_u_v_left = 5;
        // Pending score rises by 1 a step.
        Run("5");
        Assert.Equal(5, Player.score);
        Assert.Equal("00005", Find<Text>("Score Text").text);
    }

    [Fact]
    public void HealthPackHealsOnceAndSpins()
    {
        Arcade();
        Quiet();
        Transform pack = GameObject.Find("HealthPack").transform;
        float turned = pack.rotation.eulerAngles.y;
        Run("2");
        // The pack turns 10 degrees over two steps, wrapped at 360.
        Assert.Equal((turned + 10) % 360, pack.rotation.eulerAngles.y, 3);
        Run("axis Horizontal -1", "60");
        // Walking left reaches the pack within 60 steps, healing to 120 and removing it.
        Assert.Equal(120f, Player.player_HP);
        Assert.Null(GameObject.Find("HealthPack"));
    }

    [Fact]
    public void OutOfBoundsPutsEachBackByItsOwnRule()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 40, -19);
        Transform drop = ((GameObject)Object.Instantiate(Prefab("lootDrops_Parent", "EnergyDrop"), new Vector3(0, -19.5f, 0), Quaternion.identity)).transform;
        Player.transform.position = new Vector3(10, -19, 0);
        Player.gPull = 100;
        Run("1");
        // Falling below the level puts the player at (21, 9, 0) with gravity pull cleared and
        // queues 20 health and 20 energy loss.
        Assert.Equal(new Vector3(21, 9, 0), Position);
        Assert.Equal(0f, Player.gPull);
        Assert.Equal(20f, Player.health_d_v_left);
        Assert.Equal(20f, Player.energy_d_v_left);

        // An enemy or drop is put back at height 9 within 12.5 of x 21; the swordsman is also
        // given more than 90 pending damage.
        Assert.Equal(9f, ken.transform.position.y, 1);
        Assert.InRange(ken.transform.position.x, 21 - 12.5f, 21 + 12.5f);
        Assert.True(ken.health_d_v_left > 90);
        Assert.Equal(9f, drop.position.y, 1);
        Assert.InRange(drop.position.x, 21 - 12.5f, 21 + 12.5f);
    }
}
