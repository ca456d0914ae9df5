/*
 * Steps the session through the start prompt, the menus, the audio sliders, the fullscreen toggle
 * and pause. Messages such as "send pressStart_ t_SettingsMenu menu_Pause" call a handler on the
 * pressStart_ object with an argument, and the open menus are read back from the canvas to see
 * which one is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    static string[] OpenMenus()
    {
        // GetComponentsInChildren skips inactive objects by default, so only menus currently shown
        // are listed.
        return Find<Canvas>("Menus_Canvas").GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.StartsWith("menu_")).ToArray();
    }

    [Fact]
    public void AnyKeyBlinksThePromptThreeTimesIntoTheMainMenu()
    {
        Image prompt = Find<Image>("pressStart_");
        AudioSource click = Find<AudioSource>("MenuSFX");
        // Return plays the menu click, but Jump does not count as the start key.
        Run("1", "hold Return", "1", "release Return");
        Assert.True(click.isPlaying);
        click.Stop();
        Run("hold Jump", "1", "release Jump");
        Assert.False(click.isPlaying);

        int blinks = 0;
        float last = prompt.color.r;
        for (int i = 0; i < 200 && !Find<Canvas>("Menus_Canvas").enabled; i++)
        {
            Run("1");
            // Each rise in the prompt's red channel counts as one blink; three must come before
            // the menu canvas is enabled.
            if (prompt.color.r > last) blinks++;
            last = prompt.color.r;
        }
        Assert.Equal(3, blinks);
        Assert.Equal(new[] { "menu_MainStart" }, OpenMenus());
        Assert.Equal(Color.clear, prompt.color);
    }

    [Fact]
    public void EachMenuOpensAloneAndBackReturnsToTheCallingMenu()
    {
        // Choosing a mode opens menu_ChooseMode alone and creates Parent_Inst.
        Run("1", "send pressStart_ t_ChooseMode");
        Assert.Equal(new[] { "menu_ChooseMode" }, OpenMenus());
        Assert.NotNull(GameObject.Find("Parent_Inst"));

        // The argument names the calling menu, and Back returns to it; from Pause, time stays
        // frozen.
        Run("send pressStart_ t_SettingsMenu menu_Pause", "send pressStart_ t_BackButton");
        Assert.Equal(new[] { "menu_Pause" }, OpenMenus());
        Assert.Equal(0f, Time.timeScale);

        Run("send pressStart_ t_HowToPlay menu_GameOver", "send pressStart_ t_BackButton");
        Assert.Equal(new[] { "menu_GameOver" }, OpenMenus());

        Run("send pressStart_ t_HowToPlay menu_Settings", "send pressStart_ t_BackButton");
        Assert.Equal(new[] { "menu_HowToPlay" }, OpenMenus());

        // Back to the main menu restores time to 1 and removes Parent_Inst.
        Run("send pressStart_ t_SettingsMenu menu_MainStart", "send pressStart_ t_BackButton", "1");
        Assert.Equal(new[] { "menu_MainStart" }, OpenMenus());
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Parent_Inst"));
    }

    [Fact]
    public void SlidersSetTheirSourcesAndTheToggleTheScreen()
    {
        // The SFX slider sets the global value and the menu and weapon sources; the ambient source
        // keeps 1.
        Run("1", "set \"SFX Slider\" value 0.5", "send pressStart_ value_Applying \"SFX Slider\"");
        Assert.Equal(0.5f, Cam.Global_SFX_v);
        Assert.Equal(0.5f, Find<AudioSource>("MenuSFX").volume);
        Assert.Equal(0.5f, Find<AudioSource>("Weapon").volume);
        Assert.Equal(1f, Find<AudioSource>("AmbientSound").volume);

        Run("set \"Ambient Slider\" value 0.3", "send pressStart_ value_Applying \"Ambient Slider\"");
        Assert.Equal(0.3f, Find<AudioSource>("AmbientSound").volume, 5);
        Assert.Equal(0.5f, Find<AudioSource>("MenuSFX").volume);

        Run("set \"Music Slider\" value 0.2", "send pressStart_ value_Applying \"Music Slider\"", "1");
        Assert.Equal(0.2f, Cam.Global_Music_v, 5);
        // Music sources are scaled by their own level, so the theme plays at theme_v times 0.2
        // after the next step.
        Assert.Equal(Cam.theme_v * 0.2f, Find<AudioSource>("ThemeMusic").volume, 5);

        Run("set Fullscreen isOn true", "send pressStart_ Fullscreen Fullscreen");
        Assert.True(Screen.fullScreen);
        Run("set Fullscreen isOn false", "send pressStart_ Fullscreen Fullscreen");
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void SliderLabelShowsTenfoldRounded()
    {
        // The label shows the value times ten rounded: 0.46 gives 4.6, shown as "5".
        Run("send \"SFX Value\" value_toText 0.46");
        Assert.Equal("5", Find<Text>("SFX Value").text);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeRestoresIt()
    {
        Arcade();
        Run("hold Pause", "1", "release Pause");
        Assert.Equal(new[] { "menu_Pause" }, OpenMenus());
        Assert.Equal(0f, Time.timeScale);
        float paused = TimerScript.currentTime;
        Run("50");
        // At timeScale 0, 50 steps leave the timer unchanged.
        Assert.Equal(paused, TimerScript.currentTime);

        Run("send pressStart_ t_Resume", "50");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<Canvas>("Menus_Canvas").enabled);
        Assert.True(Find<Canvas>("HUD_ScreenSpace_Canvas").enabled);
        // After resuming, 50 steps at 0.02 seconds add 1 second to the paused time.
        Assert.Equal(paused + 1f, TimerScript.currentTime, 3);
    }

    [Fact]
    public void PauseWhileDeadEndsTheGame()
    {
        Arcade();
        Player.player_HP = 0;
        // Pausing while dead opens the game-over menu, not the pause menu.
        Run("2", "hold Pause", "1", "release Pause", "1");
        Assert.True(Player.GameOver);
        Assert.Equal(new[] { "menu_GameOver" }, OpenMenus());
    }
}
