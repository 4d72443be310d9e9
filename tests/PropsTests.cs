/*
 * Builds one small level that carries many standalone prop and effect components, then drives it
 * through the test host and checks that each one reacts on its own. Props wires every component
 * the way a scene would. Public fields are set directly, and private serialized ones are set
 * through reflection in Serialized. The single test runs in a fixed order: start-up effects first,
 * then, after StartPlay, input-driven props (tap, key, mouse, touch, press), two swipes that carry
 * Sydetro through the flower zone, and finally the bullet. All steps share one scene, so each
 * starts from whatever the earlier ones left, such as Sydetro's position after the swipes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class PropsTests : GameTest
{
    /// <summary>
    /// Creates a root object named name at position (the origin by default) and returns the newly
    /// added T, so one call both places the object and hands back its script for setup.
    /// </summary>
    static T On<T>(string name, Vector3 position = default) where T : Component => Obj(name, null, position).AddComponent<T>();

    /// <summary>An animator whose opening clip sends the given animation events.</summary>
    static void Events(GameObject go, params AnimationEvent[] events) => go.AddComponent<Animator>().AddClip("Idle", 1f, "Done", events);

    /// <summary>A private field the scene would set through the inspector.</summary>
    static void Serialized(Component c, string field, object value) =>
        c.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, value);

    /// <summary>
    /// Level callback: three nodes at (0,0), (1,0) and (2,0), Sydetro on the first, then every
    /// prop; b.Finish runs only after all of them exist.
    /// </summary>
    static void Props(LevelBuilder b)
    {
        b.Base(new Vector3(6, 9, 6), 0);
        for (int i = 0; i < 3; i++)
            b.Node(i, 0);
        b.AddSydetro(b.Nodes[(0, 0)]);

        // The flower zone sits on node (1,0), which the first swipe moves Sydetro onto. Its
        // trigger box is raised 1.25 with height 1.5, so it spans y 0.5 to 2.0 above the node.
        FlowerTrigger flower = Obj("FlowerZone", b.Nodes[(1, 0)].transform).AddComponent<FlowerTrigger>();
        BoxCollider zone = flower.gameObject.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.center = new Vector3(0, 1.25f, 0);
        zone.size = new Vector3(1.8f, 1.5f, 1.8f);
        flower.gameObject.layer = 2;
        flower.flower = Obj("Flower", null, new Vector3(-2, 0.3f, 1.1f));
        // The flower's collider starts disabled; the test expects it enabled once Sydetro is in
        // the zone and disabled again after he leaves.
        flower.flower.AddComponent<BoxCollider>().enabled = false;
        flower.flowerparticle = Obj("FlowerParticle");
        // The particle starts inactive, so the later activeSelf check can only pass if the trigger
        // switched it on.
        flower.flowerparticle.SetActive(false);

        // The test expects this camera's yaw to swing while ShouldRot is set and then settle
        // between 218 and 222 degrees.
        CameraLookAt look = On<CameraLookAt>("LookCamera", new Vector3(4, 6, 4));
        look.TargetLookAt = b.Sydetro.gameObject;
        look.Source = Obj("LookSource");
        look.Speed = 5;
        // After the first swipe the test expects this camera within 0.5 units of Sydetro's
        // position plus (-4.86, 5.4, 11.99).
        CamMov follow = On<CamMov>("FollowCamera");
        follow.target = b.Sydetro.transform;
        follow.smoothtime = 1;

        // The child tagged WaveIdentifier carries the sphere collider. The test expects a press to
        // show it, move the wave near the pressed node and emit particles. It expects a release to
        // grow the scale past 1, and a further second to hide the identifier with GrowRadius back
        // at 1.
        SoundTransmitter wave = On<SoundTransmitter>("Wave");
        wave.WaveIdentifier = Obj("WaveIdentifier", wave.transform);
        wave.WaveIdentifier.tag = "WaveIdentifier";
        wave.WaveIdentiColl = wave.WaveIdentifier.AddComponent<SphereCollider>();
        wave.WaveParticle = wave.gameObject.AddComponent<ParticleSystem>();
        wave.Range = 3;
        wave.GrowRadius = 1;
        wave.GrowSpeed = 4;

        EnemyParticles enemy = On<EnemyParticles>("EnemyFx");
        enemy.ObjToChange = enemy.gameObject.AddComponent<SkinnedMeshRenderer>();
        enemy.MaterialToChange = new Material();
        enemy.ParticleToPlay = Obj("Hit").AddComponent<ParticleSystem>();
        enemy.ParticlePos = Obj("HitAt", null, new Vector3(1, 1, 1));
        enemy.ShaderEndValue = -1;
        enemy.TimeFactor = 10;
        // Both events fall inside the 1 s Idle clip, at 0.1 s and 0.2 s. The stringParameter names
        // the sound that the test later finds in SoundManager's list as Hit_sfx.
        Events(enemy.gameObject, new AnimationEvent(0.1f, "PlayAttackPartWthSound") { stringParameter = "Hit_sfx" }, new AnimationEvent(0.2f, "ChangeMaterial"));
        PlayerParticles player = On<PlayerParticles>("PlayerFx");
        player.ObjToChange = player.gameObject.AddComponent<SkinnedMeshRenderer>();
        player.MaterialToChange = new Material();
        player.ParticleToPlay = Obj("Swing").AddComponent<ParticleSystem>();
        player.ParticlePos = Obj("SwingAt");
        // The player's end value is 1; after about 1.3 s the test expects _DissolvePower above 0.9
        // on the renderer's material.
        player.ShaderEndValue = 1;
        player.TimeFactor = 10;
        Events(player.gameObject, new AnimationEvent(0.1f, "PlayPlayerAttackParticle"), new AnimationEvent(0.2f, "ChangePlayerMaterial"));

        // The test expects two touches spreading apart by 20 px each to leave the main camera's
        // fieldOfView at 30.
        b.Camera.gameObject.AddComponent<PinchZoom>();
        // The turret stands at (0,0,-4); the test expects it to face node (2,0) within a dot
        // product of 0.99 after the mouse rests there for 1 s.
        On<LookAtMouse>("Turret", new Vector3(0, 0, -4)).speed = 10;
        // The object starts at the origin; one step with LeftArrow held is expected to put it at x
        // = -0.2.
        On<Playermov>("DebugMover");
        // Both arrows are child renderers; the test reads only Arrow1's texture offset.
        TextureOffset arrows = On<TextureOffset>("Arrows");
        Obj("Arrow0", arrows.transform).AddComponent<MeshRenderer>();
        Obj("Arrow1", arrows.transform).AddComponent<MeshRenderer>();
        On<CubeRotateScript>("Cube").RotateAmount = 90;
        // One line pointing left with length 2, so the test expects the line's second point at
        // (-2,0,0) and the script disabled once play starts.
        LineRendererForEnemies lines = Obj("Lines").AddComponent<LineRenderer>().gameObject.AddComponent<LineRendererForEnemies>();
        lines.LineRenderesCnt = 1;
        lines.LRDirections = new[] { Vector3.left };
        lines.LineLength = 2;
        lines.LineSpeed = 4;
        // The test expects the shown sprite to change once or twice over 40 steps.
        FlipLevelButtons flip = Ui("FlipButton").AddComponent<Image>().gameObject.AddComponent<FlipLevelButtons>();
        flip.IsFlip = true;
        flip.TimeFactor = 9;
        flip.Image_Spr = new Sprite { name = "Level" };
        flip.Lock_Spr = new Sprite { name = "Lock" };
        // The splash is expected to deactivate itself 0.5 s after it is enabled.
        On<AutoDestroyed>("Splash").DeactivateTime = 0.5f;
        // Private fields are set as the inspector would set them. The test expects HighEndOnly to
        // be gone after the first run and the Sun's shadows to be None.
        Serialized(On<ObjectDisabler>("HighEndOnly"), "minimumSystemMemorySize", 256f);
        Serialized(On<ShadowDisabler>("Shadows"), "lightSource", new[] { On<Light>("Sun") });
        // The 0.6 box collider gives TapOn something to hit. TokenParticle starts inactive so its
        // activation can be checked.
        TokenCollect token = On<TokenCollect>("Token", new Vector3(-4, 0.5f, 1.5f));
        token.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        token.TokenParticle = Obj("TokenParticle");
        token.TokenParticle.SetActive(false);
        GameObject coin = Obj("NewCoin", null, new Vector3(0, 0.5f, -3));
        coin.AddComponent<HiddenObjcountAdder>();
        // The test presets HiddObjCurrCount to 5 and expects it unchanged, with an object named
        // HidObj_1_0 present.
        coin.AddComponent<HiddenObj>().TokenParticle = Obj("CoinParticle");

        // The bullet starts inactive under Gun. Its trigger box plus kinematic Rigidbody lets
        // Unity report trigger contacts, since one side of a trigger pair needs a Rigidbody. The
        // target set here is replaced by the test before the bullet is enabled.
        GameObject gun = Obj("Gun", null, new Vector3(-4, 1, 0));
        GameObject bullet = Obj("Bullet", gun.transform);
        bullet.SetActive(false);
        BoxCollider shot = bullet.AddComponent<BoxCollider>();
        shot.isTrigger = true;
        shot.size = new Vector3(0.3f, 0.3f, 0.3f);
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        BulletColl hit = bullet.AddComponent<BulletColl>();
        hit.TargetPos = b.Nodes[(0, 0)];
        hit.CamEaseType = iTween.EaseType.linear;
        b.Finish();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so null here means the object was deactivated
    /// or destroyed.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);

    [Fact]
    public void TheLevelsPropsAndEffectsRunOnTheirOwn()
    {
        // systemMemorySize is 512 while the level is built and 2048 afterwards, so any read during
        // construction sees the lower value.
        SystemInfo.systemMemorySize = 512;
        PlayerPrefs.SetInt("HiddObjCurrCount", 5);
        LevelBuilder level = ToLevel(Props);
        SystemInfo.systemMemorySize = 2048;
        // 0.1 s covers the animation events placed at 0.1 s.
        Host.Run(0.1f);
        // A reference is kept now because Find cannot reach the splash once it deactivates.
        GameObject splash = Find("Splash");
        Assert.Equal(LightShadows.None, Find("Sun").GetComponent<Light>().shadows);
        Assert.Null(Find("HighEndOnly"));
        Assert.Equal(5, PlayerPrefs.GetInt("HiddObjCurrCount"));
        Assert.NotNull(Find("HidObj_1_0"));
        Assert.True(Find("Hit").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains(SoundManager.SharedInstance.m_ptrSounds, s => s.name == "Hit_sfx");
        Assert.True(Find("Swing").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("Man Scream2_sfx", Find("PlayerFx").GetComponent<PlayerParticles>().SoundToPlay);
        // 0.6 s passes the splash's 0.5 s DeactivateTime; EnemyFx is expected to be gone by then
        // too.
        Host.Run(0.6f);
        Assert.Null(Find("EnemyFx"));
        Assert.Null(Find("Splash"));
        // Re-enabling the splash shows that the timed deactivation applies again on each enable.
        splash.SetActive(true);
        Host.Run(0.6f);
        Assert.False(splash.activeSelf);
        PlayerParticles player = Find("PlayerFx").GetComponent<PlayerParticles>();
        Assert.Same(player.MaterialToChange, player.ObjToChange.material);
        Assert.True(player.ObjToChange.material.GetFloat("_DissolvePower") > 0.9f);

        StartPlay();
        Assert.NotEqual(0f, Find("Cube").transform.eulerAngles.y);
        // The offset follows the clock: at Time.time 2 it is -1, compared to 4 decimal places.
        Assert.Equal(-Time.time * 0.5f, Find("Arrow1").GetComponent<MeshRenderer>().material.mainTextureOffset.x, 4);
        Assert.False(Find("Lines").GetComponent<LineRendererForEnemies>().enabled);
        Assert.Equal(new Vector3(-2, 0, 0), Find("Lines").GetComponent<LineRenderer>().GetPosition(1));
        Image flipped = Find("FlipButton").GetComponent<Image>();
        int flips = 0;
        for (int i = 0; i < 40; i++)
        {
            Sprite shown = flipped.sprite;
            Host.Step();
            flips += flipped.sprite != shown ? 1 : 0;
        }
        Assert.InRange(flips, 1, 2);

        GameObject token = Find("Token");
        // After the tap the token's particle is on, and 0.6 s later the token is destroyed.
        // Unity's overloaded == treats a destroyed object as null, which a plain Assert.Null would
        // not see.
        TapOn(token);
        Assert.True(Find("TokenParticle").activeSelf);
        Host.Run(0.6f);
        Assert.True(token == null);

        Host.PressKey(KeyCode.LeftArrow);
        Host.Step();
        Assert.Equal(-0.2f, Find("DebugMover").transform.position.x, 4);

        // The node's world position is projected to screen space so the mouse hovers over node
        // (2,0).
        Vector2 overNode = Camera.main.WorldToScreenPoint(level.Nodes[(2, 0)].transform.position);
        Host.MoveMouse(overNode);
        Host.Run(1);
        Transform turret = Find("Turret").transform;
        Assert.True(Vector3.Dot(turret.forward, (level.Nodes[(2, 0)].transform.position - turret.position).normalized) > 0.99f);

        // The two touches are 280 px apart and each moves 20 px outward, a spreading pinch.
        Host.SetTouches(new Touch { position = new Vector2(500, 360), deltaPosition = new Vector2(-20, 0) },
            new Touch { fingerId = 1, position = new Vector2(780, 360), deltaPosition = new Vector2(20, 0) });
        Host.Run(0.2f);
        Assert.Equal(30f, Camera.main.fieldOfView);
        // Clearing the touches before the next step keeps later input from being read as a pinch.
        Host.SetTouches();
        Host.Step();

        SoundTransmitter wave = Find("Wave").GetComponent<SoundTransmitter>();
        Host.PressMouse(Camera.main.WorldToScreenPoint(level.Nodes[(2, 0)].transform.position));
        Host.Step();
        Assert.True(wave.WaveIdentifier.activeSelf);
        Assert.True(Vector3.Distance(wave.transform.position, level.Nodes[(2, 0)].transform.position) < 1f);
        Assert.True(wave.WaveParticle.particleCount > 0);
        Host.ReleaseMouse();
        Host.Step();
        Assert.True(wave.transform.localScale.x > 1f);
        Host.Run(1);
        Assert.False(wave.WaveIdentifier.activeSelf);
        Assert.Equal(1f, wave.GrowRadius);

        // RunUntil waits up to 1.5 s for the look camera's ShouldRot flag. The checks that follow
        // expect a wide yaw range first and a settled one 1.4 s later.
        SwipeTo(UpRight);
        Assert.True(Host.RunUntil(() => Find("LookCamera").GetComponent<CameraLookAt>().ShouldRot, 1.5f));
        Host.Run(0.1f);
        Assert.InRange(Find("LookCamera").transform.eulerAngles.y, 220f, 360f);
        Host.Run(1.4f);
        Assert.True(Find("Flower").GetComponent<BoxCollider>().enabled);
        Assert.True(Find("FlowerParticle").activeSelf);
        Assert.InRange(Find("LookCamera").transform.eulerAngles.y, 218f, 222f);
        Transform follow = Find("FollowCamera").transform;
        Assert.True(Vector3.Distance(follow.position, level.Sydetro.transform.position + new Vector3(-4.86f, 5.4f, 11.99f)) < 0.5f);
        // The second swipe moves Sydetro off node (1,0), so the flower's collider is expected to
        // switch off again.
        SwipeTo(UpRight);
        Host.Run(1.5f);
        Assert.False(Find("Flower").GetComponent<BoxCollider>().enabled);

        // The bullet is still inactive, so it is reached through Gun's first child rather than
        // Find. It is aimed at node (2,0), where Sydetro stands after the second swipe. The test
        // expects the PistolDeath trigger within 2 s, the bullet deactivated, and the failure flag
        // Once set.
        BulletColl bullet = Find("Gun").transform.GetChild(0).GetComponent<BulletColl>();
        bullet.TargetPos = level.Nodes[(2, 0)];
        bullet.gameObject.SetActive(true);
        Assert.True(Host.RunUntil(() => level.Sydetro.animator.Triggers.Contains("PistolDeath"), 2));
        Assert.False(bullet.gameObject.activeSelf);
        Assert.True(GamePlayUIManager.Instance.Once);
        NoErrors();
    }
}
