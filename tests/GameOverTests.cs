/*
 * Follows the player's death into the game-over menu and back to a fresh run, and checks how the
 * high score is stored in PlayerPrefs.txt and posted to the GJAPI score table. It covers three
 * posters: a guest, a user verified by name and token, and empty or colon-joined credentials sent
 * as scene messages. SaveHighscore is called twice in a row to check that a score is posted only
 * once.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : World
{
    [Fact]
    public void DeathEndsTheRunResetsThePlayerAndSavesOnce()
    {
        Arcade();
        Quiet();
        AI_Teki_Ken ken = Summon<AI_Teki_Ken>("Hone_Ken_Parent", 35);
        GameObject drop = (GameObject)Object.Instantiate(Prefab("lootDrops_Parent", "HealthDrop"), new Vector3(30, 0.5f, 0), Quaternion.identity);
        Run("2");
        // A nonzero timer and a live swordsman exist at death, so the clean-up of enemies and loot
        // can be seen.
        TimerScript.currentTime = 10;
        Player.player_HP = 0;
        Run("1");
        // The step after HP reaches zero locks input and marks the player dead; two steps later
        // the swordsman is gone.
        Assert.True(Player._InputLocked);
        Assert.False(Player.playerAlive);
        Run("2");
        Assert.True(ken == null);

        Run("50");
        Assert.True(Player.GameOver);
        Assert.False(Cam.gameplayON);
        Assert.True(GameObject.Find("menu_GameOver") != null);
        // Loot still on the ground is removed by the time the game-over menu shows, within 50
        // steps.
        Assert.True(drop == null);
        Run("send pressStart_ t_SettingsMenu menu_GameOver", "1");
        Assert.NotNull(GameObject.Find("menu_Settings"));

        // Waits up to 500 steps for the player to come back alive with full HP at start_Pos.
        for (int i = 0; i < 500 && !Player.playerAlive; i++) Run("1");
        Assert.Equal(Player.maxHP, Player.player_HP);
        Assert.Equal(Player.start_Pos, Player.transform.position);
        Assert.False(Player.GameOver);
        Run("30");
        Assert.Equal(20, Player.score);
        // The run's score of 20 is written to the prefs file and posted once as a guest; calling
        // SaveHighscore again adds no second row.
        Assert.Contains("highscore=20", File.ReadAllText("PlayerPrefs.txt"));
        Assert.Equal(new[] { "guest Guest 20" }, GJAPI.Scores.Table);
        GameJolt_API_Manager.SaveHighscore();
        Assert.Single(GJAPI.Scores.Table);
    }

    [Fact]
    public void StoredHighScoreIsShown()
    {
        File.WriteAllText("PlayerPrefs.txt", "highscore=120");
        // A second session is built after the file is written so it loads the stored high score at
        // start, padded to five digits.
        new Session(TextWriter.Null).Run("1");
        Assert.Equal("00120", Find<Text>("Highscore Text").text);
    }

    [Fact]
    public void VerifiedUserGetsTheScoreOnceAndAZeroScoreIsNeverSent()
    {
        Run("1");
        GameJolt_API_Manager.SaveHighscore();
        // With the score still zero, nothing is posted.
        Assert.Empty(GJAPI.Scores.Table);

        Run("send GameJolt OnGetFromWeb name token");
        // Verification is not immediate: it is only seen after the next step.
        Assert.False(GameJolt_API_Manager.UserVerified);
        Run("1");
        Assert.True(GameJolt_API_Manager.UserVerified);
        Player.score = 30;
        GameJolt_API_Manager.SaveHighscore();
        // The second call adds nothing, so the table holds one row for the verified user.
        GameJolt_API_Manager.SaveHighscore();
        Assert.Equal(new[] { "user name 30" }, GJAPI.Scores.Table);
    }

    [Fact]
    public void EmptyNameOrTokenLeavesTheUserAGuest()
    {
        // An empty name or an empty token each leave the player unverified, so the score is posted
        // as a guest.
        Run("1", "send GameJolt OnGetFromWeb name \"\"", "send GameJolt OnGetFromWeb \"\" token", "2");
        Assert.False(GameJolt_API_Manager.UserVerified);
        Player.score = 30;
        GameJolt_API_Manager.SaveHighscore();
        Assert.Equal(new[] { "guest Guest 30" }, GJAPI.Scores.Table);

        // A single "name:token" string is split at the colon into the manager's name and token
        // fields.
        Run("send GameJolt MyMethodToCall name:token");
        GameJolt_API_Manager manager = Find<GameJolt_API_Manager>("GameJolt");
        Assert.Equal("name", manager.userName);
        Assert.Equal("token", manager.userToken);
    }
}
