// Builds, in code, what the Unity editor would have saved: level 0 and the prefabs that Resources
// hands out, with the names, tags, layers, components and inspector values the scripts look up
// (../shared/SCENE.md), and the clip events of the Animator controllers. Art is left out: a
// Renderer with a plain material stands for a model.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object is made here by name, so a name, tag or layer changed here must also change
/// wherever it is searched for.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Layer indices; every mask below is 1 &lt;&lt; layer, so Terrain gives 256, Enemy 1024, and
    /// player plus shield 512 | 2048 = 2560.
    /// </summary>
    public const int Terrain = 8, PlayerLayer = 9, Enemy = 10, PlayerShield = 11, Projectile = 12;

    /// <summary>Empties the world, registers level 0 and the prefabs, and loads level 0.</summary>
    public static void Load()
    {
        // Reset comes first, so loading again starts from an empty world instead of adding to the
        // old one.
        Host.Reset();
        // Level0 and Prefabs are passed as methods, not called here; loading level 0 comes only
        // after both are registered.
        Host.AddLevel(Level0);
        Host.Build(Prefabs);
        Host.LoadLevel(0);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are an offset in the parent's space; a
    /// null tag leaves the tag unset.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3), bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Each source gets its own clip named after its object; by AudioSource's rules isPlaying then
    /// holds for length seconds of real time after Play, or for good when looping.
    /// </summary>
    static AudioSource Sound(GameObject go, float length = 1f, bool playOnAwake = false)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = go.name, length = length };
        source.playOnAwake = playOnAwake;
        return source;
    }

    static Rigidbody Body(GameObject go, bool gravity = true)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = gravity;
        return body;
    }

    /// <summary>Two children, each with an AudioSource: the second and third slash, or jump and land.</summary>
    static void TwoSounds(GameObject parent)
    {
        Sound(Make("0", parent));
        Sound(Make("1", parent));
    }

    /// <summary>
    /// The same bar layout is built for the player and both skeleton prefabs: a canvas 2.2 above
    /// the owner with health and energy backs, each holding an Image child named 0.
    /// </summary>
    static void Bars(GameObject parent)
    {
        GameObject hud = Make("HUD_Canvas", parent, 0, 2.2f);
        hud.AddComponent<Canvas>();
        Make("0", Make("Health Back", hud)).AddComponent<Image>();
        Make("0", Make("Energy Back", hud)).AddComponent<Image>();
    }

    static void Level0()
    {
        // The MainCamera tag is what Camera.main looks for, together with an active object and a
        // Camera component.
        GameObject cam = Make("MainCamera", null, 20, 6, -20, "MainCamera");
        cam.AddComponent<Camera>();
        Camera_Stuff stuff = cam.AddComponent<Camera_Stuff>();
        stuff.Global_SFX_v = 1;
        stuff.Global_Music_v = 1;
        cam.AddComponent<Animation>();
        cam.AddComponent<FadeInAudio>().fade = 1;
        // Both music tracks share the Music_Sound tag and are 60-second loops that play on wake.
        Sound(Make("ThemeMusic", cam, tag: "Music_Sound"), 60, true).loop = true;
        Sound(Make("InGameMusic", cam, tag: "Music_Sound"), 60, true).loop = true;
        Sound(Make("MenuSFX", cam), 0.5f);
        Make("gpCam_Hazu", null, 20, 2.5f, -10);

        GameObject splash = Make("Splash_Canvas");
        splash.AddComponent<Canvas>();
        GameObject press = Make("pressStart_", splash);
        press.AddComponent<SplashScreen>().pressStart = press.AddComponent<Image>();

        GameObject menus = Make("Menus_Canvas");
        menus.AddComponent<Canvas>();
        foreach (string menu in new[] { "menu_MainStart", "menu_HowToPlay", "menu_Settings", "menu_ChooseMode", "menu_Pause", "menu_GameOver" })
            Make(menu, menus);
        GameObject settings = menus.transform.Find("menu_Settings").gameObject;
        // Each volume slider has a maximum of 1 and starts at 1, and its label carries updateValue
        // wired to a Text on that same object.
        foreach (string kind in new[] { "SFX", "Ambient", "Music" })
        {
            Slider slider = Make(kind + " Slider", settings).AddComponent<Slider>();
            slider.maxValue = 1;
            slider.value = 1;
            GameObject label = Make(kind + " Value", settings);
            label.AddComponent<updateValue>().text = label.AddComponent<Text>();
        }
        Make("Fullscreen", settings).AddComponent<Toggle>();

        GameObject hud = Make("HUD_ScreenSpace_Canvas");
        hud.AddComponent<Canvas>();
        // Status reads Score Text, Highscore Text and Timer Text by these names.
        foreach (string text in new[] { "Score Text", "Highscore Text" })
        {
            GameObject label = Make(text, hud);
            label.AddComponent<Text>();
            label.AddComponent<scoreScript>();
        }
        GameObject timer = Make("Timer Text", hud);
        timer.AddComponent<Text>();
        timer.AddComponent<TimerScript>();
        Make("HUD_Dash CD", hud).AddComponent<Image>();
        Make("HUD_WallShield CD", hud).AddComponent<Image>();

        Sound(Make("AmbientSound", null, tag: "Ambient_Sound"), 60, true).loop = true;
        Make("GameJolt").AddComponent<GameJolt_API_Manager>();

        // The main land spans x -4 to 46 with its top at y 0; each floating land is 8 wide with
        // its top at y 5, over x 4 to 12 and 30 to 38.
        Box(Make("MainLandCol", null, 21, -1, 0, "Terrain", Terrain), new Vector3(50, 2, 6));
        Box(Make("FloatingLand_L", null, 8, 4.5f, 0, "Terrain", Terrain), new Vector3(8, 1, 6));
        Box(Make("FloatingLand_R", null, 34, 4.5f, 0, "Terrain", Terrain), new Vector3(8, 1, 6));
        // The kill zone trigger is 400 wide and 100 deep and covers y -22 to -18, well under every
        // platform.
        GameObject kill = Make("KillZone", null, 21, -20, 0);
        Box(kill, new Vector3(400, 4, 100), trigger: true);
        kill.AddComponent<Relocate>();
        Make("Spawner").AddComponent<Spawn>();

        Player();
        Yuurei();

        GameObject pack = Make("HealthPack", null, 15, 0.5f, 0);
        // The pack's 0.6 trigger spans y 0.2 to 0.8, just above the main land's top.
        Box(pack, new Vector3(0.6f, 0.6f, 0.6f), trigger: true);
        pack.AddComponent<HealthPack>();

        SmallPieces(cam);
    }

    static void Player()
    {
        // The player starts at x 20 with its feet at y 0: the box centred 0.9 up and 1.8 high
        // spans y 0 to 1.8, standing on the main land.
        GameObject player = Make("PlayerParent", null, 20, 0, 0, "Player", PlayerLayer);
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Movement movement = player.AddComponent<Movement>();
        // Terrain and floating lands both use the Terrain layer, 256; the projectile mask is the
        // Enemy layer, 1024.
        movement.terrainMasking = 1 << Terrain;
        movement.mask_floatingLands = 1 << Terrain;
        movement.mask_projectile = 1 << Enemy;
        Body(player);
        Box(player, new Vector3(0.8f, 1.8f, 0.8f), new Vector3(0, 0.9f, 0));
        Sound(player, 0.4f);
        Animator animator = player.AddComponent<Animator>();
        // While Atk_Slash is true the clip replays every 0.35 s: set at time 0, AE_Slash (argument
        // 1) comes at 0.1, AE_Slash_End (0) at 0.3, then again at 0.45 and 0.65, and so on.
        animator.AddClipEvent("Atk_Slash", true, "AE_Slash", 0.1f, 1);
        animator.AddClipEvent("Atk_Slash", true, "AE_Slash_End", 0.3f, 0);
        animator.SetClipLength("Atk_Slash", 0.35f);
        animator.AddClipEvent("Atk_Shoot", true, "AE_Shoot", 0.1f, 0);
        animator.AddClipEvent("Atk_Shoot", true, "AE_Shoot_End", 0.4f);
        animator.SetClipLength("Atk_Shoot", 0.45f);
        animator.AddClipEvent("Def_WallShield", true, "AE_WallShield_Start", 0.1f);
        animator.AddClipEvent("Def_WallShield", true, "AE_WallShield_End", 0.3f);
        animator.SetClipLength("Def_WallShield", 0.35f);
        // Clip events fire only when a bool changes, and an unset bool counts as false, so these
        // death events need playerAlive to have been true first; with value false they never
        // repeat.
        animator.AddClipEvent("playerAlive", false, "AE_Death_Start", 0f);
        animator.AddClipEvent("playerAlive", false, "AE_Death_Finish", 1f);
        animator.AddClipEvent("AirBorne", false, "AE_JumpLand", 0f);

        GameObject gfx = Make("GFX_", player);
        foreach (string part in new[] { "skin", "hair", "skirt", "shield", "scythe" })
            Make(part, gfx).AddComponent<Renderer>();
        GameObject dash = Make("DashSkill_FX", gfx, 0, 0.9f);
        dash.AddComponent<Light>();
        Make("DashTrail", dash).AddComponent<Xft.XWeaponTrail>().enabled = false;
        Make("Passive_FX", gfx, 0, 0.9f).AddComponent<Light>();

        // The model faces its local -x: with the body turned 180° about y that is world +x.
        GameObject weapon = Make("Weapon", player, -0.7f, 0.9f);
        // The weapon therefore sits at world x 20.7; its script starts disabled, with the Enemy
        // layer as its mask.
        Weapon script = weapon.AddComponent<Weapon>();
        script.mask_weapon = 1 << Enemy;
        script.enabled = false;
        weapon.AddComponent<Light>();
        Sound(weapon, 0.3f);
        TwoSounds(weapon);

        // By the same turn the shield sits at world x 20.5, 0.9 up.
        GameObject shield = Make("Shield", player, -0.5f, 0.9f);
        shield.AddComponent<Shield>();
        shield.AddComponent<Light>();
        Make("0", shield).AddComponent<Light>();

        // Jump and land sounds sit two levels down, under SFX_ and then SFX_Jump, as children 0
        // and 1.
        TwoSounds(Make("SFX_Jump", Make("SFX_", player)));
        Bars(player);
    }

    static void Yuurei()
    {
        // The ghost's box, 1 high and centred on its origin, spans y 0 to 1 at x 27, resting on
        // the main land.
        GameObject ghost = Make("Yuurei", null, 27, 0.5f, 0, "Enemy", Enemy);
        ghost.AddComponent<AI_Enemy>();
        Body(ghost);
        Box(ghost, new Vector3(1.2f, 1, 1));
        ghost.AddComponent<Animator>();
        Make("Ghosty", Make("Yuurei_kun", ghost)).AddComponent<Renderer>();
        Make("AI_GUI_Health_Anchor", Make("GUI_Stats", ghost, 0, 1));
    }

    /// <summary>The pieces away from the fight, on a side platform of their own.</summary>
    static void SmallPieces(GameObject cam)
    {
        // The side platform spans x -75 to -45 with its top at y 0, separated by open space from
        // the main land, which begins at x -4; the torch, cube and sprinkler stand on it.
        Box(Make("SidePlatform", null, -60, -1, 0), new Vector3(30, 2, 6));

        GameObject torch = Make("Torch", null, -70, 0.5f, 0);
        // Stepped every frame, the start alpha of 0.2 reaches ParticleHelper's maximum of 1 after
        // 8 s at its default 0.1 per second.
        torch.AddComponent<ParticleSystem>().startColor = new Color(1, 0.5f, 0.1f, 0.2f);
        Sound(torch, 5, true).loop = true;
        torch.AddComponent<Light>();
        ParticleHelper helper = torch.AddComponent<ParticleHelper>();
        helper.varyAlpha = helper.varyEmission = helper.varyIntensity = helper.varyRange = true;
        // The helper lives on the torch itself, so it steps the torch's own particle system and
        // light.
        torch.AddComponent<Fire>().particles = new System.Collections.Generic.List<ParticleHelper> { helper };
        torch.AddComponent<FireAudio>();

        Make("Moon", null, 20, 40, 80).AddComponent<BillboardMoon>().cam = cam;
        // The ground box is 200 by 200 but only 1 thick in z, an upright wall from z 39.5 to 40.5;
        // the reticle starts in its middle plane.
        Box(Make("ground", null, 20, 6, 40), new Vector3(200, 200, 1));
        Make("Reticle", null, 20, 5, 40).AddComponent<ReticleMovement>();

        GameObject cube = Make("Cube", null, -60, 0.5f, 0);
        cube.AddComponent<CubeAnim>();
        cube.AddComponent<Animation>();
        Body(cube);
        Box(cube, Vector3.one);

        GameObject sprinkler = Make("Sprinkler", null, -50, 0, 0);
        SprinklerAudio sprinklerAudio = sprinkler.AddComponent<SprinklerAudio>();
        sprinklerAudio.fadeSpeed = 1;
        sprinklerAudio.audioStart = Sound(Make("SprinklerStart", sprinkler), 0.5f);
        sprinklerAudio.audioLoop = Sound(Make("SprinklerLoop", sprinkler), 2f);
        sprinklerAudio.audioLoop.loop = true;

        GameObject gui = Make("GUI");
        GameObject play = Make("GUI_Play_Button", gui);
        play.AddComponent<GUITexture>();
        play.AddComponent<GUI_TextureButtons>();
        Make("GUI_Restart_Button", gui).AddComponent<GUITexture>();
        Make("GUI_Restart_Button_Hit", gui).AddComponent<GUI_TextureButtons>().fixS = false;
    }

    static void Prefabs()
    {
        // All effect prefabs are children of this one object, registered as the single Special_FX
        // resource once every child is built.
        GameObject fx = Make("Special_FX");
        foreach (string name in new[] { "Energy_PickUp_FX", "Health_PickUp_FX", "Hit_FX_shou", "Shield_Hit_FX_shou", "Player_Hit_FX_shou" })
        {
            GameObject burst = Make(name, fx);
            // Each burst plays its sound on wake, and its non-looping particle system counts as
            // stopped once its one-second default duration has passed.
            Sound(burst, 0.5f, true);
            burst.AddComponent<ParticleSystem>().loop = false;
            burst.AddComponent<Temp_Particle>();
        }
        GameObject portal = Make("Summon_Portal_FX", fx);
        portal.AddComponent<Portal_>();
        Make("Lightsource", portal).AddComponent<Light>();

        GameObject explosion = Make("Explosion_LightBolt_FX", fx);
        explosion.AddComponent<Explosion>();
        Sound(explosion, 1, true);
        explosion.AddComponent<Light>();
        explosion.AddComponent<Fade_>();

        foreach (string name in new[] { "FlameLight_Bolt_FX_Three", "FlameLight_Bolt_FX_Teki_" })
        {
            // Both bolt prefabs sit on the Projectile layer (mask 4096), float without gravity and
            // have 0.4 trigger boxes.
            GameObject bolt = Make(name, fx, layer: Projectile);
            bolt.AddComponent<Projectile>();
            Sound(bolt, 0.5f, true);
            Body(bolt, false);
            Box(bolt, new Vector3(0.4f, 0.4f, 0.4f), trigger: true);
        }

        GameObject summon = Make("Summon_FX", fx);
        summon.AddComponent<Summoning_>();
        Body(summon, false);
        Make("Lightsource", summon).AddComponent<Light>();
        Make("OuterCore", summon).AddComponent<ParticleEmitter>();
        Make("InnerCore", summon).AddComponent<ParticleEmitter>();
        Host.AddResource("Special_FX", fx);

        // The wall shield is a resource of its own on the PlayerShield layer (2048), without
        // gravity.
        GameObject wall = Make("WallShield", null, 0, 0, 0, "Player_Shield", PlayerShield);
        wall.AddComponent<WallShield>();
        wall.AddComponent<Renderer>();
        Box(wall, new Vector3(0.4f, 2.4f, 1.5f));
        Body(wall, false);
        Make("0", wall).AddComponent<ParticleSystem>();
        Host.AddResource("WallShield", wall);

        GameObject scoreText = Make("ScoreText_Canvas");
        scoreText.AddComponent<floatingTexts_>();
        scoreText.AddComponent<Canvas>();
        Make("0", scoreText).AddComponent<Text>();
        Host.AddResource("ScoreText_Canvas", scoreText);

        // Teki returns the parent wrapper, so each resource is the wrapper and the skeleton is its
        // child.
        Host.AddResource("Hone_Ken_Parent", Teki("Hone_Ken_Parent", "Hone_Ken", "Teki_Ken"));
        Host.AddResource("Hone_Madoushi_Parent", Teki("Hone_Madoushi_Parent", "Hone_Madoushi", "Teki_Mado"));

        GameObject loot = Make("lootDrops_Parent");
        foreach (string kind in new[] { "Health", "Energy" })
        {
            GameObject drop = Make(kind + "Drop", loot, tag: kind);
            drop.AddComponent<lootDrops>();
            Body(drop);
            Box(drop, Vector3.one);
        }
        Host.AddResource("lootDrops_Parent", loot);

        foreach (string name in new[] { "Ken_Pieces_Parent", "Mado_Pieces_Parent" })
        {
            GameObject pieces = Make(name);
            GameObject holder = Make("Pieces", pieces);
            // Three pieces per parent, stacked at y 0.3, 0.7 and 1.1, each with a gravity body.
            for (int i = 0; i < 3; i++) Body(Make("Piece" + i, holder, 0, 0.4f * i + 0.3f));
            Host.AddResource(name, pieces);
        }
    }

    /// <summary>A skeleton prefab: the swordsman (Teki_Ken) or the mage (Teki_Mado).</summary>
    static GameObject Teki(string parentName, string name, string tag)
    {
        // Any tag other than Teki_Ken builds the mage.
        bool ken = tag == "Teki_Ken";
        GameObject parent = Make(parentName);
        GameObject teki = Make(name, parent, tag: tag, layer: Enemy);
        if (ken)
        {
            AI_Teki_Ken script = teki.AddComponent<AI_Teki_Ken>();
            script.mask_floatingLands = 1 << Terrain;
            script.terrainMasking = 1 << Terrain;
            script.mask_shield = 1 << PlayerShield;
            script.mask_proj_defRange = 1 << Projectile;
        }
        else
        {
            AI_Teki_Mado script = teki.AddComponent<AI_Teki_Mado>();
            script.mask_floatingLands = 1 << Terrain;
            // The mage's projectile mask covers the player and the wall shield: 512 | 2048 = 2560.
            script.mask_projectile = (1 << PlayerLayer) | (1 << PlayerShield);
            script.mask_proj_defRange = 1 << Projectile;
        }
        Body(teki);
        Box(teki, new Vector3(0.8f, 1.8f, 0.8f), new Vector3(0, 0.9f, 0));
        Sound(teki, 0.4f);
        Animator animator = teki.AddComponent<Animator>();
        if (ken)
        {
            // The swordsman's slash comes later than the player's: events at 0.2 and 0.5 s,
            // repeating every 0.55 s while Atk_Slash holds.
            animator.AddClipEvent("Atk_Slash", true, "AE_Slash", 0.2f, 1);
            animator.AddClipEvent("Atk_Slash", true, "AE_Slash_End", 0.5f, 0);
            animator.SetClipLength("Atk_Slash", 0.55f);
        }
        else
        {
            animator.AddClipEvent("Atk_Shoot", true, "AE_Shoot", 0.2f);
            animator.AddClipEvent("Atk_Shoot", true, "AE_Shoot_End", 0.5f);
            animator.SetClipLength("Atk_Shoot", 0.55f);
            // A summon runs 1.65 s with events at 0.2, 1.2 and 1.6 s; while Atk_Summon stays true
            // it starts again at 1.65, sending its first event at 1.85.
            animator.AddClipEvent("Atk_Summon", true, "AE_Summon_Start", 0.2f);
            animator.AddClipEvent("Atk_Summon", true, "AE_Summon_End", 1.2f);
            animator.AddClipEvent("Atk_Summon", true, "AE_Summon_End_Honto", 1.6f);
            animator.SetClipLength("Atk_Summon", 1.65f);
        }
        animator.AddClipEvent("AirBorne", false, "AE_JumpLand", 0f);

        Make("skin", Make("GFX", teki)).AddComponent<Renderer>();

        // Weapon and shield carry their owner's tag; the weapon script starts enabled only for the
        // mage.
        GameObject weapon = Make("AI_Weapon", teki, -0.6f, 1.0f, tag: tag);
        AI_Weapon weaponScript = weapon.AddComponent<AI_Weapon>();
        weaponScript.mask_ai_weapon = (1 << PlayerLayer) | (1 << PlayerShield);
        weaponScript.enabled = !ken;
        weapon.AddComponent<Light>();
        Sound(weapon, 0.3f);
        TwoSounds(weapon);

        GameObject shield = Make("AI_Shield", teki, -0.5f, 0.9f, tag: tag);
        shield.AddComponent<AI_Shield>();
        shield.AddComponent<Light>();
        Sound(shield, 0.5f);
        Make("0", shield).AddComponent<Light>();

        if (ken)
        {
            // Only the swordsman gets the Ranges trigger, 3 by 1.8 by 2, raised 0.9 like its body
            // box.
            GameObject ranges = Make("Ranges", teki);
            Box(ranges, new Vector3(3, 1.8f, 2), new Vector3(0, 0.9f, 0), true);
            ranges.AddComponent<AI_Ranges_>();
        }
        Bars(teki);
        TwoSounds(Make("SFX_Jump", Make("SFX_", teki)));
        return parent;
    }
}
