/*
 * Checks that the HUD and camera switch over when arcade mode starts, that score and high-score
 * texts use five digits, and that the timer advances only during live gameplay. Each test steps
 * the session and reads the text, canvas and audio components back from the scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : World
{
    [Fact]
    public void ArcadeTurnsOnTheHudClosesTheCameraInAndSwapsTheMusic()
    {
        Run("1", "send pressStart_ t_ChooseMode", "send pressStart_ t_ArcadeMode__HUD", "1");
        Assert.True(Cam.gameplayON);
        Assert.True(Find<Canvas>("HUD_ScreenSpace_Canvas").enabled);
        Assert.False(Find<Canvas>("Menus_Canvas").enabled);
        // Input stays locked until the camera has closed in, which 100 steps later is within 0.1
        // of player position plus follow_Offset_Pos.
        Assert.True(Player._InputLocked);

        Run("100");
        Vector3 wanted = Player.transform.position + Cam.follow_Offset_Pos;
        Assert.True((Cam.transform.position - wanted).magnitude <= 0.1f);
        Assert.False(Player._InputLocked);
        Assert.True(Cam.inGame_v > 0.9f);
        // In-game music follows inGame_v capped at 1 while the theme is silenced.
        Assert.Equal(Mathf.Min(Cam.inGame_v, 1), Find<AudioSource>("InGameMusic").volume);
        Assert.Equal(0f, Find<AudioSource>("ThemeMusic").volume);
        Assert.True(Find<AudioSource>("InGameMusic").isPlaying);
    }

    [Fact]
    public void ScoresShowFiveDigitsAndTheHighScoreFollowsTheScore()
    {
        Run("1");
        Player.score = 42;
        Run("1");
        Assert.Equal("00042", Find<Text>("Score Text").text);
        Assert.Equal("00042", Find<Text>("Highscore Text").text);
        Player.score = 7;
        Run("1");
        Assert.Equal("00007", Find<Text>("Score Text").text);
        // The high score keeps the larger value when the score drops from 42 to 7.
        Assert.Equal("00042", Find<Text>("Highscore Text").text);
    }

    [Fact]
    public void TimerRunsOnlyInGameplayWhileAlive()
    {
        Run("100");
        // 100 steps outside gameplay leave the timer at zero.
        Assert.Equal("00:00", Find<Text>("Timer Text").text);
        Arcade();
        TimerScript.currentTime = 125.7f;
        Run("1");
        // 125.7 seconds reads as 2 minutes and 5 seconds; the fraction is dropped.
        Assert.Equal("02:05", Find<Text>("Timer Text").text);
        Player.playerAlive = false;
        Player.player_HP = 0;
        float dead = TimerScript.currentTime;
        Run("20");
        // A dead player freezes the timer.
        Assert.Equal(dead, TimerScript.currentTime);
    }
}
