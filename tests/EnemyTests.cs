/*
 * Drives the skeleton swordsman, the mage, the Yuurei ghost and the summoning portals through
 * whole frames of an arcade run and checks what each leaves behind: pending damage, stagger,
 * score, loot, debris and portal timing. Each test reaches arcade mode through the shared World
 * helpers, usually silences the spawner and ghost, places an enemy with Summon, then steps until a
 * condition holds or a step cap runs out. Destroyed objects are tested with Unity's overloaded ==,
 * because the C# reference survives destruction and its fields can still be read afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : World
{
    /// <summary>
    /// Instantiated objects carry Unity's "(Clone)" suffix, so callers pass the full clone name and
    /// only exact matches are counted.
    /// </summary>
    static int Count(string name) { return Host.Scene().Count(go => go.name == name); }

    [Fact]
    public void PortalsOpenThreeSecondsIn40ApartAnd2OnceAllAreDead()
    {
        // The same inputs as Arcade without its final 100 steps, so the step counts below run from
        // the moment arcade mode starts.
        Run("hold Return", "1", "release Return", "150", "send pressStart_ t_ChooseMode", "send pressStart_ t_ArcadeMode__HUD");
        GameObject.Find("Yuurei").SetActive(false);
        // Holding the count above a limit of zero stops the portals from summoning, and keeping it
        // at 1 stops the all-dead trigger, so only the timed portals show.
        Cam.GlobalTeki_Limit = 0;
        Cam.CurrentTeki_Count = 1;
        // With one step at 0.02 seconds, 149 + 2 steps brackets 150 steps (3 seconds); the next
        // window, 2141 to 2161, brackets 40 seconds later, and the portal before it has already
        // gone.
        Run("149");
        Assert.Equal(0, Count("Summon_Portal_FX(Clone)"));
        Run("2");
        Assert.Equal(1, Count("Summon_Portal_FX(Clone)"));
        Run("1990");
        Assert.Equal(0, Count("Summon_Portal_FX(Clone)"));
        Run("20");
        Assert.Equal(1, Count("Summon_Portal_FX(Clone)"));
        Run("300");
        // Dropping the count to zero at step 2461 brings a portal between steps 2559 and 2562,
        // about 100 steps (2 seconds) later.
        Cam.CurrentTeki_Count = 0;
        Run("98");
        Assert.Equal(0, Count("Summon_Portal_FX(Clone)"));
        Run("3");
        Assert.Equal(1, Count("Summon_Portal_FX(Clone)"));
    }

    Portal_ OpenPortal()
    {
        // Places the portal effect prefab directly at (21, 4.65, 0) and returns its Portal_
        // component, bypassing the spawner's timing.
        return ((GameObject)Object.Instantiate(Prefab("Special_FX", "Summon_Portal_FX"), new Vector3(21, 4.65f, 0), Quaternion.identity)).GetComponent<Portal_>();
    }

    [Fact]
    public void PortalSummonsUpToThreeThenRemovesItself()
    {
        Arcade();
        Quiet();
        Portal_ portal = OpenPortal();
        Run("270");
        // Assert.NotNull would pass on a destroyed object, so Unity's == is used to see the
        // portal's self-removal between steps 270 and 280.
        Assert.True(portal != null);
        Run("10");
        Assert.True(portal == null);
        // The destroyed portal's field is still readable through the kept reference.
        Assert.Equal(3, portal.summonSoFar);
        // At least three, because the count is not reset before the portal summons into it.
        Assert.True(Cam.CurrentTeki_Count >= 3);
    }

    [Fact]
    public void PortalSummonsNothingPastTheLimitAndGoesOnceThePlayerIsDead()
    {
        Arcade();
        Quiet();
        // A count already at the limit must leave the portal summoning nothing.
        Cam.CurrentTeki_Count = Cam.GlobalTeki_Limit;
        Portal_ portal = OpenPortal();
        Run("200");
        Assert.Equal(0, portal.summonSoFar);

        Cam.CurrentTeki_Count = 0;
        // A dead player makes a fresh portal remove itself within 100 steps without summoning
        // anyone.
        Player.player_HP = 0;
        portal = OpenPortal();
        Run("100");
        Assert.True(portal == null);
        Assert.Equal(0, portal.summonSoFar);
    }

    [Fact]
    public void SwordsmanClosesInAndSlashesThePlayer()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 26);
        // Steps until a hit is queued as pending damage, capped at 300 steps; 12.5 is one slash.
        for (int i = 0; i < 300 && Player.health_d_v_left == 0; i++) Run("1");
        Assert.Equal(12.5f, Player.health_d_v_left);
        Assert.True(Player.status_Staggered);
        // The hit lands only after the swordsman has closed to within 2 units.
        Assert.True(Mathf.Abs(ken.transform.position.x - Player.transform.position.x) < 2);
    }

    [Fact]
    public void ShieldTowardTheSwordsmanStaggersIt()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 26);
        Run("hold BasicDefense");
        // A held shield turns the slash into a stagger on the swordsman: no pending health loss
        // for the player, but some pending energy loss.
        for (int i = 0; i < 300 && !ken.status_Staggered; i++) Run("1");
        Assert.True(ken.status_Staggered);
        Assert.Equal(0f, Player.health_d_v_left);
        Assert.True(Player.energy_d_v_left > 0);
    }

    [Fact]
    public void SwordsmanStaggeredMidSlashSlashesAgain()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 26);
        for (int i = 0; i < 300 && !ken.atkSlash; i++) Run("1");
        Run("hold BasicDefense", "20");
        // Forces a stagger once a slash has started, then drops the shield, to check that a later
        // slash still deals a full 12.5.
        ken.status_Staggered = true;
        ken.tO_staggered = 10;
        Run("20", "release BasicDefense");
        for (int i = 0; i < 300 && Player.health_d_v_left == 0; i++) Run("1");
        Assert.Equal(12.5f, Player.health_d_v_left);
    }

    [Fact]
    public void SwordsmanShieldLightsAndRangeFollowItsState()
    {
        Arcade();
        Quiet();
        // At 21.5 the swordsman is close enough that two steps put the player inside its attack
        // range.
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 21.5f);
        Light glow = ken.GetComponentsInChildren<AI_Shield>()[0].light;
        Run("2");
        Assert.True(ken.AI_pl_In_atkRange);
        ken.def_Shield = true;
        Run("20");
        // The shield light reaches 1.65 within 20 steps of def_Shield being set and falls back to
        // 0 within 20 after it is cleared.
        Assert.Equal(1.65f, glow.intensity, 3);
        ken.def_Shield = false;
        Run("20");
        Assert.Equal(0f, glow.intensity);
        Player.transform.position = new Vector3(40, 0, 0);
        Run("2");
        Assert.False(ken.AI_pl_In_atkRange);
    }

    [Fact]
    public void KilledSwordsmanScoresDropsLootAndBreaksApart()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 30);
        Cam.CurrentTeki_Count = 1;
        Run("2");
        // Zero health is enough for the swordsman's next step to remove it, lower the enemy count,
        // queue 10 score, show "10" as floating text, drop one or two pickups and leave its pieces
        // under Parent_Inst.
        ken.AI_health = 0;
        Run("1");
        Assert.True(ken == null);
        Assert.Equal(0, Cam.CurrentTeki_Count);
        Assert.Equal(10f, Player.score_u_v_left, 0);
        Assert.Equal("10", Find<floatingTexts_>("ScoreText_Canvas(Clone)").GetComponentsInChildren<Text>()[0].text);
        Assert.InRange(Count("HealthDrop(Clone)") + Count("EnergyDrop(Clone)"), 1, 2);
        Assert.Equal(GameObject.Find("Parent_Inst").transform, GameObject.Find("Ken_Pieces_Parent(Clone)").transform.parent);
    }

    [Fact]
    public void MageShootsBoltsThatHurtThePlayer()
    {
        Arcade();
        Quiet();
        Summon<AI_Teki_Mado>("Hone_Madoushi_Parent", 28);
        // The mage fights from range, so the cap is 500 steps; one bolt queues 15 damage and
        // leaves an explosion effect.
        for (int i = 0; i < 500 && Player.health_d_v_left == 0; i++) Run("1");
        Assert.Equal(15f, Player.health_d_v_left);
        Assert.NotNull(GameObject.Find("Explosion_LightBolt_FX(Clone)"));
    }

    [Fact]
    public void MageSummonIsReleasedIntoAPortal()
    {
        Arcade();
        Quiet();
        AI_Teki_Mado mado = Summon<AI_Teki_Mado>("Hone_Madoushi_Parent", 35);
        Run("2");
        // Forcing atkSummon makes a summon effect appear within 20 steps and a portal within 50
        // more.
        mado.atkSummon = true;
        Run("20");
        Assert.Equal(1, Count("Summon_FX(Clone)"));
        Assert.True(mado.ImaSummoning);
        Run("50");
        Assert.Equal(1, Count("Summon_Portal_FX(Clone)"));
    }

    [Fact]
    public void KilledMageScoresAndDropsTwoOrThree()
    {
        Arcade();
        Quiet();
        AI_Teki_Mado mado = Summon<AI_Teki_Mado>("Hone_Madoushi_Parent", 35);
        Cam.CurrentTeki_Count = 1;
        Run("2");
        mado.AI_health = 0;
        Run("1");
        Assert.True(mado == null);
        Assert.Equal(15f, Player.score_u_v_left, 0);
        Assert.Equal(0, Cam.CurrentTeki_Count);
        // The mage is worth 15 score and drops two or three pickups, one more than the swordsman's
        // range.
        Assert.InRange(Count("HealthDrop(Clone)") + Count("EnergyDrop(Clone)"), 2, 3);
        Assert.NotNull(GameObject.Find("Mado_Pieces_Parent(Clone)"));
    }

    [Fact]
    public void GhostIsTintedHurtsOnTouchAndDiesForAPoint()
    {
        Arcade();
        // Only the spawner is turned off here, because these tests need the ghost.
        Find<Spawn>("Spawner").enabled = false;
        AI_Enemy ghost = Find<AI_Enemy>("Yuurei");
        // The ghost's material is tinted away from plain white.
        Assert.NotEqual(Color.white, ghost.transform.Find("Yuurei_kun").Find("Ghosty").GetComponent<Renderer>().material.color);
        Run("axis Horizontal 1");
        // Walking right into the ghost staggers the player; by then the touch has taken 10 HP.
        for (int i = 0; i < 200 && !Player.status_Staggered; i++) Run("1");
        Assert.Equal(90f, Player.player_HP);
        Run("axis Horizontal 0", "60");

        ghost.AI_health = 0;
        Run("1");
        Assert.True(ghost == null);
        // The ghost adds 1 to the score directly within the same step.
        Assert.Equal(1, Player.score);
    }

    [Fact]
    public void GhostStillJumpsAtAGapAfterAStagger()
    {
        Arcade();
        Find<Spawn>("Spawner").enabled = false;
        AI_Enemy ghost = Find<AI_Enemy>("Yuurei");
        // A 12-step stagger run out over 30 steps must not block a later jump.
        ghost.status_Staggered = true;
        ghost.tO_staggered = 12;
        Run("30");
        ghost.transform.position = new Vector3(11, 5.5f, 0);
        Run("2");
        ghost.AI_goal = "MoveRight";
        // With rngJump at 0 and goal MoveRight at (11, 5.5), the ghost rises above 6 within 10
        // steps.
        ghost.rngJump = 0;
        Run("10");
        Assert.True(ghost.transform.position.y > 6);
    }
}
