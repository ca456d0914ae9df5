/*
 * Tests that drive the arcade scene through World's Run commands, holding and releasing inputs and
 * advancing by the numeric counts, then check health, energy, stagger, shields and when objects
 * are gone. StillKen places a swordsman and turns its AI off after one run, so a test can set its
 * shield and facing by hand. In the shield cases, a ken to the right of its attacker (the player
 * or the blast point) with facing -1 is the one that blocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : World
{
    /// <summary>
    /// Looked up by name on each use, so every assertion sees the object in the scene at that
    /// moment.
    /// </summary>
    Weapon Scythe { get { return Find<Weapon>("Weapon"); } }

    /// <summary>A swordsman whose own AI is off once it has started, standing still at x.</summary>
    AI_Teki_Ken StillKen(float x)
    {
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", x);
        Run("1");
        ken.enabled = false;
        return ken;
    }

    [Fact]
    public void ScytheHitsTheGhostOnceThroughTheClipEvent()
    {
        Arcade();
        Find<Spawn>("Spawner").enabled = false;
        AI_Enemy ghost = Find<AI_Enemy>("Yuurei");
        // Places the player 1.1 units left of the ghost, on the same line.
        Player.transform.position = new Vector3(ghost.transform.position.x - 1.1f, 0, 0);
        Run("hold BasicAttack", "4");
        Assert.False(Scythe.enabled);
        Run("3");
        Assert.True(Scythe.enabled);
        Run("1");
        Assert.Equal(50f, ghost.AI_health);
        Assert.True(ghost.status_Staggered);
        // After twenty more runs with the swing finished, health is still 50, so the scythe landed
        // only the one hit during the whole swing.
        Run("release BasicAttack", "20");
        Assert.False(Scythe.enabled);
        Assert.Equal(50f, ghost.AI_health);
    }

    [Fact]
    public void ScytheHurtsATekiOnceUnlessItsShieldFacesThePlayer()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = StillKen(21.2f);
        Player.transform.position = new Vector3(20, 0, 0);
        Run("hold BasicAttack", "10", "release BasicAttack");
        Assert.Equal(10f, ken.health_d_v_left);
        Assert.True(ken.hurt);
        Assert.False(Player.status_Staggered);

        Run("40");
        ken.hurt = false;
        ken.def_Shield = true;
        // The ken stands at 21.2 and the player at 20, so facing -1 turns the shield toward the
        // player; health stays 10, and the blocked hit adds 10 to energy and staggers the player
        // instead.
        ken.facing = -1;
        float energy = ken.energy_d_v_left;
        Run("hold BasicAttack", "10", "release BasicAttack");
        Assert.Equal(10f, ken.health_d_v_left);
        Assert.Equal(energy + 10, ken.energy_d_v_left);
        Assert.True(Player.status_Staggered);
        Assert.True(Player._Backfire);
    }

    [Fact]
    public void BoltRidesTheShieldThenFliesAndGoesPastTheLand()
    {
        Arcade();
        Quiet();
        Light glow = Find<Light>("Shield");
        Run("hold BasicDefense", "10");
        Assert.True(glow.intensity > 0);
        Run("hold BasicProjectile", "7", "release BasicProjectile");
        Projectile bolt = Find<Projectile>("FlameLight_Bolt_FX_Three(Clone)");
        Assert.Equal(glow.transform, bolt.transform.parent);
        Assert.True(bolt.rigidbody.isKinematic);
        // With precision 0, xUnit rounds both sides to whole numbers, and 12.5 rounds to even, to
        // 12; the actual value passes only if it also rounds to 12.
        Assert.Equal(12.5f, Player.energy_d_v_left, 0);

        Run("20");
        Assert.Null(bolt.transform.parent);
        Assert.False(bolt.rigidbody.isKinematic);
        float x = bolt.transform.position.x, speed = bolt.rigidbody.velocity.x;
        Run("5");
        Assert.True(bolt.transform.position.x > x);
        Assert.True(bolt.rigidbody.velocity.x > speed);
        Run("250");
        // A destroyed object compares equal to null only through UnityEngine.Object's == operator,
        // which Assert.Null does not use.
        Assert.True(bolt == null);
    }

    [Fact]
    public void BoltExplodesOnATekiAndTheBlastFollowsTheShieldRules()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = StillKen(25);
        Run("hold BasicDefense", "hold BasicProjectile", "7", "release BasicProjectile", "release BasicDefense", "40");
        Assert.NotNull(Find<Explosion>("Explosion_LightBolt_FX(Clone)"));
        Assert.Equal(15f, ken.health_d_v_left);
        Assert.True(ken.status_Staggered);

        GameObject blast = Prefab("Special_FX", "Explosion_LightBolt_FX");
        // Each blast is a fresh copy of the explosion prefab at x 29, masked to the Enemy layer
        // alone.
        void Blast() { ((GameObject)Object.Instantiate(blast, new Vector3(29, 0.5f, 0), Quaternion.identity)).GetComponent<Explosion>().mask_Explosion_ = 1 << Scene.Enemy; }
        foreach (float facing in new[] { -1f, 1f })
        {
            AI_Teki_Ken shielded = StillKen(30);
            shielded.def_Shield = true;
            shielded.facing = facing;
            float energy = shielded.energy_d_v_left;
            Blast();
            Run("2");
            // At x 30 the ken is right of the blast, so facing -1 faces it: energy rises by 15 and
            // health reads 0; facing 1 leaves energy unchanged and health reads 15.
            Assert.Equal(facing < 0 ? energy + 15 : energy, shielded.energy_d_v_left);
            Assert.Equal(facing < 0 ? 0f : 15f, shielded.health_d_v_left);
            // Removes the whole summoned parent and waits 60 runs, so the next round starts
            // without the earlier ken or blast.
            Object.Destroy(shielded.transform.parent.gameObject);
            Run("60");
        }

        Run("set \"SFX Slider\" value 0", "send pressStart_ value_Applying \"SFX Slider\"");
        AI_Teki_Ken late = StillKen(35);
        Blast();
        Run("10");
        // Moved to x 30 ten runs after the blast began, the same spot where an unshielded ken read
        // 15, this ken still reads 0.
        late.transform.position = new Vector3(30, 0, 0);
        Run("2");
        Assert.Equal(0f, late.health_d_v_left);
    }

    [Fact]
    public void WallShieldCostsEnergyGrowsStandsFadesAndGoes()
    {
        Arcade();
        Quiet();
        Run("hold WallShield", "1", "release WallShield", "10");
        WallShield wall = Find<WallShield>("WallShield(Clone)");
        Assert.True(wall.transform.localScale.x < 0.5f);

        Run("hold WallShield", "1", "release WallShield", "30");
        Assert.Equal(1f, wall.transform.localScale.x);
        // The second press spawns no second wall; the existing one keeps growing to full scale.
        Assert.Single(Host.Scene(), go => go.name == "WallShield(Clone)");
        Assert.Equal(60f, Player.pl_S_Energy_);

        Run("225");
        // Red partway between 0.1 and 0.9 shows the wall fading while its collider still stands.
        Assert.InRange(wall.renderer.material.color.r, 0.1f, 0.9f);
        Assert.True(wall.collider.enabled);
        Run("20");
        Assert.True(wall == null);
    }

    [Fact]
    public void SwordHitOnAWallShieldTakesItsHealth()
    {
        Arcade();
        Quiet();
        Run("hold WallShield", "1", "release WallShield", "40");
        WallShield wall = Find<WallShield>("WallShield(Clone)");
        // Puts the ken 1.1 units right of the wall, facing it at -1, with no turn.
        AI_Teki_Ken ken = StillKen(wall.transform.position.x + 1.1f);
        ken.facing = -1;
        ken.transform.rotation = Quaternion.Euler(0, 0, 0);
        float health = wall.wallHealth;
        // The ken's AI is off, so its first weapon is switched on by hand to strike.
        ken.GetComponentsInChildren<AI_Weapon>()[0].enabled = true;
        Run("1");
        // 200 / 5.5 * 0.02 is about 0.727, so the wall should lose about 15.727, compared to two
        // decimals.
        Assert.Equal(health - 15 - 200 / 5.5f * 0.02f, wall.wallHealth, 2);
        Assert.True(ken.status_Staggered);
    }
}
