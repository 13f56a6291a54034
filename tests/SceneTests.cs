using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene's other parts: sirens, sounds, animations, ramps, themes, sky and tunnels.
public class SceneTests
{
    private readonly GameScene s = GameScene.Build();

    private static bool near(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude < 0.01f;
    }

    private static bool isPlaying(Component component, string child)
    {
        return Array.Find(component.GetComponentsInChildren<Animation>(), a => a.name == child).isPlaying;
    }

    [Fact]
    public void CoinRotationStartsTheFlaggedAnimationsAtMostOnceInTenSeconds()
    {
        Collider coin = s.Coin.GetComponent<Collider>();
        s.CoinTrigger.gameObject.SendMessage("OnTriggerEnter", coin);
        Assert.True(isPlaying(s.Coin, "Rotate") && isPlaying(s.Coin, "BackScale"));
        Assert.False(isPlaying(s.Coin, "BackRotate"));

        s.Coin.GetComponentsInChildren<Animation>()[0].Stop();
        Engine.Step(9);
        s.CoinTrigger.gameObject.SendMessage("OnTriggerEnter", coin);
        Assert.False(isPlaying(s.Coin, "Rotate"));
        Engine.Step(2);
        s.CoinTrigger.gameObject.SendMessage("OnTriggerEnter", coin);
        Assert.True(isPlaying(s.Coin, "Rotate"));
    }

    [Fact]
    public void PauseStopsAndResumePlaysTheAnimation()
    {
        Engine.Step(0.1f);
        s.Attribute.SetPause(true);
        Assert.False(s.PropAnimation.isPlaying);
        s.Attribute.SetPause(false);
        Assert.True(s.PropAnimation.isPlaying);
    }

    [Fact]
    public void PauseAnimatorStopsOnPauseAndIsResetOnResumeEnablePlayAndFinish()
    {
        Engine.Step(0.1f);
        s.Attribute.SetPause(true);
        Assert.Equal(0, s.PropAnimator.speed);
        s.Attribute.SetPause(false);
        Assert.Equal(1, s.PropAnimator.speed);
        foreach (Action reset in new Action[] { s.Game.Play, s.Game.FinishGame,
            () => { s.PropAnimator.gameObject.SetActive(false); s.PropAnimator.gameObject.SetActive(true); } })
        {
            s.PropAnimator.speed = 0.3f;
            reset();
            Assert.Equal(1, s.PropAnimator.speed);
        }
    }

    [Fact]
    public void PlayerSirenPlaysPulsesBlueThenRedAndSetsTheFlareGlobals()
    {
        s.EnemyRandom.gameObject.SetActive(false);
        s.EnemyFollow.gameObject.SetActive(false);
        s.BarricadeSiren.gameObject.SetActive(false);
        Shader.SetGlobalFloat("_Dist_Flare", 0);
        Shader.SetGlobalVector("_QOffset_Flare", new Vector4(0, 0, 0, 0));
        float[] blue = new float[9], red = new float[9];
        for (int i = 0; i < 9; i++)
        {
            Engine.Step(0.2f);
            blue[i] = s.PlayerSiren.blueLight.GetComponent<LensFlare>().brightness;
            red[i] = s.PlayerSiren.redLight.GetComponent<LensFlare>().brightness;
        }
        Assert.True(s.PlayerSiren.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new float[] { 1, 1, 0, 0, 0, 0, 0, 0, 1 }, blue);
        Assert.Equal(new float[] { 0, 0, 0, 0, 1, 1, 0, 0, 0 }, red);
        Assert.Equal(40, Shader.GetGlobalFloat("_Dist_Flare"));
        Assert.Equal(new Vector4(0, -2, 0, 0), Shader.GetGlobalVector("_QOffset_Flare"));
    }

    [Fact]
    public void PoliceSirenIsOnWhenPlayingAndNearOrABarricadeOrInTheMenusEnemyAnimation()
    {
        AudioSource random = s.RandomSiren.GetComponent<AudioSource>(), follow = s.FollowSiren.GetComponent<AudioSource>();
        Engine.Step(0.1f);
        Assert.True(follow.isPlaying);
        Assert.False(random.isPlaying || s.BarricadeSiren.GetComponent<AudioSource>().isPlaying);
        s.MenuEnemyAnimation.Stop();
        Engine.Step(0.1f);
        Assert.False(follow.isPlaying);

        s.Game.Play();
        Engine.Step(0.1f);
        Assert.True(random.isPlaying && s.BarricadeSiren.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.1f, s.RandomSiren.blueLight.GetComponent<LensFlare>().brightness);
        GameScene.Set(s.EnemyRandom, "running", false);
        Engine.Step(0.1f);
        Assert.Equal(-0.5f, random.pitch);

        s.EnemyRandom.transform.position = new Vector3(0, 0, 31);
        Engine.Step(0.1f);
        Assert.False(random.isPlaying);
        Assert.Equal(0, s.RandomSiren.blueLight.GetComponent<LensFlare>().brightness);
        Assert.True(s.BarricadeSiren.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PoliceStopSoundPlaysWhenEnoughEnemiesAreNearAtMostEachInterval()
    {
        Func<int, bool> playsAfter = steps =>
        {
            s.StopAdvice.Stop();
            for (int i = 0; i < steps; i++)
            {
                Engine.Step(0.25f);
            }
            return s.StopAdvice.isPlaying;
        };
        Assert.False(playsAfter(8));
        s.Game.Play();
        Assert.False(playsAfter(3));
        Assert.True(playsAfter(1));
        Assert.False(playsAfter(3));
        Assert.True(playsAfter(1));

        PlayerPrefs.SetInt("Sound", 0);
        bool withSoundOff = playsAfter(4);
        PlayerPrefs.SetInt("Sound", 1);
        Assert.False(withSoundOff);
        s.EnemyFollow.transform.position = new Vector3(0, 0, 21);
        Assert.False(playsAfter(8));
        s.EnemyFollow.transform.position = new Vector3(0, 0, 20);
        s.Attribute.SetPause(true);
        Assert.False(playsAfter(8));
    }

    [Fact]
    public void PointSelectionDrawsASphereGizmoOfItsColour()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        s.Point.gameObject.SendMessage("OnDrawGizmos", null);
        Console.SetOut(console);
        Assert.Equal(new Color(1, 0, 0), Gizmos.color);
        Assert.Contains("(1.00, 2.00, 3.00) radius 0.1", output.ToString());
    }

    [Fact]
    public void RampFindsItsPartsAndMeasuresThem()
    {
        Engine.Step(0.1f);
        Ramp ini = s.RampIni;
        Transform ramp = s.GroundRamp.transform;
        Assert.Same(ramp, ini.GetRamp());
        Assert.Same(s.Platform.transform, ini.GetPlatform());
        Assert.True(ini.PlatformAfterRamp());
        Assert.True(near(ini.GetRampRot() * Vector3.forward, ramp.forward) && near(ini.GetRampRot() * Vector3.up, ramp.up));
        Assert.True(near(ini.GetRampInvRot() * Vector3.forward, new Vector3(0, -ramp.forward.y, ramp.forward.z)));
        Assert.True(near(ini.GetBoxMax(), new Vector3(1, 0.5f, 28.5f)) && near(ini.GetBoxMin(), new Vector3(-1, -0.5f, 27.5f)));
        Assert.True(near(ini.GetGroundRampMax(), new Vector3(1, 1.624f, 31.879f)));
        Assert.True(near(ini.GetGroundRampMin(), new Vector3(-1, -0.684f, 27.779f)));
        Assert.Equal(2, ini.GetPlatformHeight(), 5);
    }

    [Fact]
    public void RandomSpeedAnimatorDoublesAtNightWhilePlayingAndHalvesByDayInTheMenu()
    {
        Engine.Step(0.1f);
        float speed = GameScene.Get<float>(s.RandomAnimator.GetComponent<RandomSpeedAnimator>(), "speed");
        Assert.InRange(speed, 0.8f, 1.2f);
        Assert.Equal(speed / 2, s.RandomAnimator.speed);
        GameScene.Set(s.Setting, "night", true);
        Engine.Step(0.1f);
        Assert.Equal(speed, s.RandomAnimator.speed);
        s.Game.Play();
        Engine.Step(0.1f);
        Assert.Equal(speed * 2, s.RandomAnimator.speed);
        GameScene.Set(s.Setting, "night", false);
        Engine.Step(0.1f);
        Assert.Equal(speed, s.RandomAnimator.speed);
    }

    [Fact]
    public void FloorsAndCrossTakeTheThemesMaterials()
    {
        Renderer side = s.StartingFloor.GetComponentsInChildren<Renderer>()[1];
        Assert.Equal(new[] { "Floor0", "Floor0", "Floor0", "CrossCenter0", "CrossSide0" },
            new[] { s.StartingFloor.material.name, side.material.name, s.FloorTile.material.name, s.CrossCenter.material.name, s.CrossSide.material.name });
        s.Patterns.ChangeTheme(1);
        Assert.Equal("Floor1", s.StartingFloor.material.name);
        Assert.Equal("Floor1", side.material.name);
        Assert.Equal("Floor0", s.FloorTile.material.name);
        s.FloorTile.gameObject.SetActive(false);
        s.FloorTile.gameObject.SetActive(true);
        s.CrossCenter.transform.parent.gameObject.SetActive(false);
        s.CrossCenter.transform.parent.gameObject.SetActive(true);
        Assert.Equal(new[] { "Floor1", "CrossCenter1", "CrossSide1" }, new[] { s.FloorTile.material.name, s.CrossCenter.material.name, s.CrossSide.material.name });
    }

    [Fact]
    public void SkyFollowsTheThemeOnLoadingTunnelsSaveMeAndFinish()
    {
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(new Color(0.6f, 0.8f, 1), RenderSettings.fogColor);
        foreach (string face in new[] { "_FrontTex", "_BackTex", "_LeftTex", "_RightTex", "_UpTex", "_DownTex" })
        {
            Assert.Equal("SkyDay", s.Skybox.GetTexture(face).name);
        }
        s.Game.Play();
        s.Patterns.ChangeTheme(1);
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        Assert.Equal("SkyNight", s.Skybox.GetTexture("_UpTex").name);
        Engine.Step(0.2f);
        Assert.NotEqual(new Color(0.1f, 0.1f, 0.3f), RenderSettings.fogColor);
        Engine.Step(0.3f);
        Assert.Equal(new Color(0.1f, 0.1f, 0.3f), RenderSettings.fogColor);

        s.Patterns.ChangeTheme(2);
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        Assert.Equal("SkyDefault", s.Skybox.GetTexture("_DownTex").name);

        s.Player.Die();
        s.Patterns.ChangeTheme(1);
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        Assert.Equal("SkyDefault", s.Skybox.GetTexture("_FrontTex").name);
        s.Game.SaveMe();
        Assert.Equal("SkyNight", s.Skybox.GetTexture("_FrontTex").name);
        s.Patterns.ChangeTheme(0);
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        Assert.Equal("SkyDay", s.Skybox.GetTexture("_FrontTex").name);

        s.Patterns.ChangeTheme(1);
        s.Game.FinishGame();
        Assert.Equal(new Color(0.6f, 0.8f, 1), RenderSettings.fogColor);
        Assert.Equal("SkyDay", s.Skybox.GetTexture("_LeftTex").name);
    }

    [Fact]
    public void TunnelLookupsAndThePlayersTunnelEntry()
    {
        TunnelType entrance = TunnelType.GetTunnel(TunnelType.BuildingType.Entrance, TunnelType.LaneType.TwoLanesLeft);
        Assert.Same(TunnelType.TwoLanesLeftEntrance, entrance);
        Assert.Equal(TunnelType.LaneType.TwoLanesLeft, entrance.TypeOfLane);
        Assert.Same(TunnelType.TwoLanesRightCorridor, TunnelType.CorridorWith(TunnelType.LaneType.TwoLanesRight));
        Assert.True(entrance.EqualsTo(Item.TypeItem.TunnelEntrance2L));
        Assert.False(entrance.EqualsTo(Item.TypeItem.TunnelEntrance));

        int entries = 0;
        s.Player.OnEnterTunnel += () => entries++;
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        s.Tunnel.GetComponent<Item>().itemType = Item.TypeItem.TunnelCorridor;
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        Assert.Equal(1, entries);
    }
}
