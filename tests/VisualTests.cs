/*
 * Checks the scene's smaller effects: hover tints and actions on GUI texture buttons, the torch's
 * particle and light ramps, the audio listener fade-in, the sprinkler's start, loop and fade
 * sounds, the moon and reticle, the arrow-key cube and the clean-up of finished effects. Each test
 * sends scene messages or inputs through the session and reads components back by name.
 */
using UnityEngine;
using Xunit;

public class VisualTests : World
{
    [Fact]
    public void TextureButtonsTintOnHoverAndPlayOrRestart()
    {
        Run("1");
        GUITexture play = Find<GUITexture>("GUI_Play_Button"), restart = Find<GUITexture>("GUI_Restart_Button");
        Color color = play.color;
        Run("send GUI_Play_Button OnMouseOver");
        // Hovering adds an eighth of white to the tint, and leaving restores it; the restart
        // button's hit object tints the restart texture.
        Assert.Equal(color + Color.white / 8, play.color);
        Run("send GUI_Play_Button OnMouseExit");
        Assert.Equal(color, play.color);
        Run("send GUI_Restart_Button_Hit OnMouseOver");
        Assert.Equal(color + Color.white / 8, restart.color);
        Run("send GUI_Restart_Button_Hit OnMouseExit");
        Assert.Equal(color, restart.color);

        Camera_Stuff.gameMode = "MainMenu";
        Run("send GUI_Play_Button OnMouseDown");
        Assert.Equal("Play", Camera_Stuff.gameMode);

        Movement before = Player;
        GameJolt_API_Manager manager = Find<GameJolt_API_Manager>("GameJolt");
        // Restart reloads the scene: the old player is destroyed and a new one exists, while the
        // GameJolt manager survives.
        Run("send GUI_Restart_Button_Hit OnMouseDown", "1");
        Assert.True(before == null);
        Assert.NotNull(Player);
        Assert.True(manager != null);
    }

    [Fact]
    public void FireRaisesTheFlaggedPropertiesAndItsSoundFollowsTheAlpha()
    {
        Run("1");
        ParticleSystem flame = Find<ParticleSystem>("Torch");
        Light glow = Find<Light>("Torch");
        ParticleHelper helper = Find<ParticleHelper>("Torch");
        // With range variation off, the light's range must stay fixed.
        helper.varyRange = false;
        float alpha = flame.startColor.a, emission = flame.emissionRate, intensity = glow.intensity, range = glow.range;
        Run("10");
        // 10 steps are 0.2 seconds, so alpha, emission and intensity each rise by their rate times
        // 0.2.
        Assert.Equal(alpha + helper.alphaRate * 0.2f, flame.startColor.a, 4);
        Assert.Equal(emission + helper.emissionRate * 0.2f, flame.emissionRate, 4);
        Assert.Equal(intensity + helper.intensityRate * 0.2f, glow.intensity, 4);
        Assert.Equal(range, glow.range);
        // The torch volume is twice the flame's alpha.
        Assert.Equal(flame.startColor.a * 2, Find<AudioSource>("Torch").volume, 4);
        Run("1000");
        // After 1000 steps alpha is held at maxAlpha.
        Assert.Equal(helper.maxAlpha, flame.startColor.a);
    }

    [Fact]
    public void ListenerIsMutedOnAwakeThenFollowsTheFade()
    {
        // The listener is silent before the first step and at full volume after it.
        Assert.Equal(0f, AudioListener.volume);
        Run("1");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void SprinklerPlaysStartThenLoopAndFadesOnRelease()
    {
        Run("1");
        SprinklerAudio sprinkler = Find<SprinklerAudio>("Sprinkler");
        Run("hold mouse0", "1");
        Assert.True(sprinkler.audioStart.isPlaying);
        // The start sound plays first; the loop only begins within 25 steps.
        Assert.False(sprinkler.audioLoop.isPlaying);
        Run("25");
        Assert.True(sprinkler.audioLoop.isPlaying);

        Run("release mouse0", "10");
        Assert.False(sprinkler.audioStart.isPlaying);
        // Ten steps after release the loop has faded from 1 to 0.8; holding again restores it to
        // 1.
        Assert.Equal(0.8f, sprinkler.audioLoop.volume, 3);
        Run("hold mouse0", "10");
        Assert.Equal(1f, sprinkler.audioLoop.volume);

        Run("release mouse0", "60");
        float faded = sprinkler.audioLoop.volume;
        Assert.True(faded <= 0);
        Run("10");
        // Once fully faded, the volume stays where it is.
        Assert.Equal(faded, sprinkler.audioLoop.volume);
    }

    [Fact]
    public void MoonFacesTheCameraAndTheReticleFollowsTheGroundUnderTheMouse()
    {
        Run("1");
        Transform moon = GameObject.Find("Moon").transform, cam = GameObject.Find("MainCamera").transform;
        Vector3 toCam = (cam.position - moon.position).normalized, facing = moon.rotation * Vector3.forward;
        // The moon's forward axis points at the camera within 0.001.
        Assert.True((toCam - facing).magnitude < 1e-3f);

        Transform reticle = GameObject.Find("Reticle").transform;
        Run("mouse 960 500", "1");
        Assert.Equal(cam.position.x + 10f * 1280 / 720 / 4, reticle.position.x, 2);
        Assert.Equal(5f, reticle.position.y);
        Assert.Equal(39.5f, reticle.position.z, 3);
        // Renaming the ground means the mouse ray no longer counts as a ground hit, so the reticle
        // keeps its last position.
        GameObject.Find("ground").name = "wall";
        Run("mouse 0 0", "1");
        Assert.Equal(cam.position.x + 10f * 1280 / 720 / 4, reticle.position.x, 2);
    }

    [Fact]
    public void CubeAnswersEachArrowKey()
    {
        Run("1");
        Rigidbody cube = Find<Rigidbody>("Cube");
        Animation clip = cube.GetComponent<Animation>();
        Run("hold RightArrow", "5", "release RightArrow");
        Assert.True(cube.velocity.x > 0);
        Run("hold LeftArrow", "1", "release LeftArrow");
        // One step of left arrow leaves exactly -30 times 0.02, so the rightward speed from before
        // does not carry over.
        Assert.Equal(-30f * 0.02f, cube.velocity.x, 4);
        Run("hold DownArrow", "1", "release DownArrow");
        Assert.True(clip.isPlaying);
        Run("hold UpArrow", "1", "release UpArrow");
        // Down plays the cube's animation and Up stops it.
        Assert.False(clip.isPlaying);
    }

    [Fact]
    public void BlastLightFadesAndFinishedEffectsAreRemoved()
    {
        Run("1");
        Light light = ((GameObject)Object.Instantiate(Prefab("Special_FX", "Explosion_LightBolt_FX"), Vector3.zero, Quaternion.identity)).light;
        float range = light.range, intensity = light.intensity;
        Run("2");
        Assert.True(light.range < range);
        // The blast light's range and intensity both shrink within two steps.
        Assert.True(light.intensity < intensity);

        GameObject spark = (GameObject)Object.Instantiate(Prefab("Special_FX", "Hit_FX_shou"), Vector3.zero, Quaternion.identity);
        spark.particleSystem.duration = 0;
        Run("1");
        Assert.True(spark != null);
        Run("1");
        // An effect with zero duration survives its first step and is removed on the second.
        Assert.True(spark == null);
    }
}
