/*
 * Checks what health and energy pickups do when the player touches them, through a pickup sound,
 * pending meter gains, a +1 score and a rising, fading floating text. They drain into the meters
 * at 1.25 per step, so a 12.5 gain completes in 10 steps. A dead player leaves drops untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LootTests : World
{
    /// <summary>A drop made inside the player's body, so the two touch on the next step.</summary>
    static void DropOnPlayer(string kind)
    {
        Object.Instantiate(Prefab("lootDrops_Parent", kind), Player.transform.position + Vector3.up, Quaternion.identity);
    }

    [Fact]
    public void HealthDropHealsScoresAndShowsARisingOne()
    {
        Arcade();
        Quiet();
        Player.player_HP = 80;
        // The pickup sound takes its volume from Global_SFX_v, 0.5 here.
        Cam.Global_SFX_v = 0.5f;
        DropOnPlayer("HealthDrop");
        Run("1");
        Assert.Null(GameObject.Find("HealthDrop(Clone)"));
        AudioSource sound = Find<AudioSource>("Health_PickUp_FX(Clone)");
        Assert.Equal(0.5f, sound.volume);
        Assert.True(sound.isPlaying);
        Text one = Find<floatingTexts_>("ScoreText_Canvas(Clone)").transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("1", one.text);
        float y = one.transform.position.y;

        Run("10");
        // 80 + 12.5 = 92.5: the heal drains over 10 steps at 1.25 each.
        Assert.Equal(92.5f, Player.player_HP);
        Assert.Equal(1, Player.score);
        Assert.True(one.transform.position.y > y);
        Assert.True(one.color.a < 1);
        Run("115");
        // The floating text is gone within 115 further steps.
        Assert.True(one == null);
    }

    [Fact]
    public void EnergyDropRefillsEnergy()
    {
        Arcade();
        Quiet();
        Player.pl_S_Energy_ = 50;
        // Regeneration is turned off so the only gain is the drop's 12.5, giving 62.5 from 50.
        Player.pl_S_EnergyReg = 0;
        DropOnPlayer("EnergyDrop");
        Run("14");
        Assert.Equal(62.5f, Player.pl_S_Energy_);
        Assert.NotNull(GameObject.Find("Energy_PickUp_FX(Clone)"));
    }

    [Fact]
    public void RunningAfterASlidingDropPicksItUp()
    {
        Arcade();
        Quiet();
        Player.player_HP = 50;
        GameObject drop = (GameObject)Object.Instantiate(Prefab("lootDrops_Parent", "HealthDrop"), Player.transform.position + new Vector3(2, 0.5f, 0), Quaternion.identity);
        // The drop is left 30 steps to settle, then pushed away at 4 units a second so the player
        // has to run it down.
        Run("30");
        drop.rigidbody.velocity = new Vector3(4, 0, 0);
        Run("axis Horizontal 1");
        for (int i = 0; i < 100 && drop != null; i++) Run("1");
        Assert.True(drop == null);
        Run("15");
        Assert.Equal(62.5f, Player.player_HP);
        Assert.Equal(1, Player.score);
    }

    [Fact]
    public void DropsAreLeftAloneOnceThePlayerIsDead()
    {
        Arcade();
        Quiet();
        Player.player_HP = 0;
        Run("1");
        DropOnPlayer("HealthDrop");
        Run("3");
        Assert.NotNull(GameObject.Find("HealthDrop(Clone)"));
        // No score is queued, because nothing was picked up.
        Assert.Equal(0f, Player.score_u_v_left);
    }
}
