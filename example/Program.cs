/*
 * Main plays one fixed sequence on a fresh GameScene: menu, Play, coin trigger, coin pickup off
 * and on a ramp, nitro, shield, police stop sound, theme change, tunnel fog, pause and resume,
 * side crash, death and save, and a gizmo draw. Time moves only through steps, each a 0.1 s
 * Engine.Step. Trigger contacts and editor calls are delivered with SendMessage. Each block prints
 * one line built from the objects' state after its calls.
 */
using System;
using UnityEngine;

// Builds the scene and plays a short run, doing the engine's part (frames, physics and editor
// messages); each line is read back from the scene's objects.
public static class Program
{
    public static void Main()
    {
        GameScene s = GameScene.Build();
        CharacterParticlesPool pool = s.Pool;
        CharacterParticlesController particles = s.Particles;
        // A few frames let the scene's Start methods run; PatternSystem raises OnLoadingComplete
        // only one frame after its Start.
        steps(3);
        Console.WriteLine($"menu: follow enemy's siren {s.FollowSiren.GetComponent<AudioSource>().isPlaying} (menu animation {s.MenuEnemyAnimation.isPlaying}), random enemy's siren {s.RandomSiren.GetComponent<AudioSource>().isPlaying}; fog {RenderSettings.fogColor}, skybox {texture(s)}");

        // Stopping the menu enemy's animation makes MainMenuSceneController.IsEnemyAnimation
        // false. The flares and the prop animator's speed are captured before Play and again after
        // it.
        s.MenuEnemyAnimation.Stop();
        steps(1);
        string before = flares(s);
        s.Game.Play();
        steps(1);
        Console.WriteLine($"Play: coin effect under {pool.Coin.transform.parent.name}, nitro under {pool.Nitro.transform.parent.name}; before Play {before}; after {flares(s)}");

        // The coin's collider is sent to the CoinRotation object as a trigger contact. The line
        // then reports which of the coin's three child animations are playing.
        s.CoinTrigger.gameObject.SendMessage("OnTriggerEnter", s.Coin.GetComponent<Collider>());
        Console.WriteLine($"coin passes the CoinRotation trigger: rotate {playing(s.Coin, "Rotate")}, back rotate {playing(s.Coin, "BackRotate")}, back scale {playing(s.Coin, "BackScale")}");

        // The same pickup point is used before and after the player touches RampIni, whose ini
        // flag makes Controller.IsRamp true. The two positions therefore differ only by ramp
        // state.
        particles.EnableCoin(new Vector3(0.5f, 0, 10));
        Vector3 offRamp = pool.Coin.transform.position;
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.RampIni.GetComponent<Collider>());
        particles.EnableCoin(new Vector3(0.5f, 0, 10));
        Vector3 onRamp = pool.Coin.transform.position;
        // Ten 0.1 s steps make 1 s, which is the coin effect's duration (Effects index 5).
        steps(10);
        Console.WriteLine($"coin picked up: off the ramp at {offRamp}, on it (ramp {s.Player.IsRamp()}) at {onRamp}; effect hidden after 1 s {!pool.Coin.activeSelf}");

        particles.EnableNitro();
        bool nitroOn = particles.IsNitroActive();
        string fires = pool.NitroFires[0].transform.position + " and " + pool.NitroFires[1].transform.position;
        particles.DisableNitro();
        Console.WriteLine($"nitro: on {nitroOn}, fires at {fires}; off {!particles.IsNitroActive()}");

        particles.EnableShield();
        string shieldOn = $"shield {pool.Shield.activeSelf}, broken {pool.BrokenShield.activeSelf}";
        particles.DisableShield();
        Console.WriteLine($"shield on: {shieldOn}; off: shield {pool.Shield.activeSelf}, broken {pool.BrokenShield.activeSelf}");

        // With the sound stopped, up to 30 frames (3 s) pass until it plays again, and the elapsed
        // Time.time is printed. GetActiveEnemies counts the two enemies, which meets the 2 written
        // in Build.
        s.StopAdvice.Stop();
        float start = Time.time;
        for (int i = 0; i < 30 && !s.StopAdvice.isPlaying; i++)
        {
            steps(1);
        }
        Console.WriteLine($"police stop sound: {s.Game.GetActiveEnemies().Count} enemies near, played {s.StopAdvice.isPlaying} after {Time.time - start:F1} s");

        // The cross's material is read right after the theme change. The floor tile and the cross
        // are then disabled and enabled again and read once more.
        s.Patterns.ChangeTheme(1);
        string cross = s.CrossCenter.material.name;
        s.FloorTile.gameObject.SetActive(false);
        s.FloorTile.gameObject.SetActive(true);
        s.CrossCenter.transform.parent.gameObject.SetActive(false);
        s.CrossCenter.transform.parent.gameObject.SetActive(true);
        Console.WriteLine($"theme 1: starting floor {s.StartingFloor.material.name}; floor tile {s.FloorTile.material.name} and cross {cross} -> {s.CrossCenter.material.name}/{s.CrossSide.material.name} when enabled again");

        // The tunnel collider reaches the player as a trigger contact. Fog is then sampled three
        // times, 0.2 s apart, across the 0.5 s fog change time.
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.Tunnel);
        string fog = RenderSettings.fogColor.ToString();
        for (int i = 0; i < 3; i++)
        {
            steps(2);
            fog += " -> " + RenderSettings.fogColor;
        }
        Console.WriteLine($"tunnel entrance: fog {fog}; skybox {texture(s)}");

        // The bill effect lasts 1.1 s (Effects index 6), less than either 2 s wait. SetPause(true)
        // sets Time.timeScale to 0. The first reading shows whether the pause kept the effect, and
        // the reading after resuming shows whether it then ended.
        particles.EnableBill(new Vector3(0, 0, 12));
        s.Attribute.SetPause(true);
        steps(20);
        Console.WriteLine($"pause: prop animation playing {s.PropAnimation.isPlaying}, animator speed {s.PropAnimator.speed}, bill effect kept {pool.Bill.activeSelf}");
        s.Attribute.SetPause(false);
        steps(20);
        Console.WriteLine($"resume: prop animation playing {s.PropAnimation.isPlaying}, animator speed {s.PropAnimator.speed}, bill effect gone {!pool.Bill.activeSelf}");

        particles.EnableCrash(RoadLane.Left.Position, false, true, false);
        Console.WriteLine($"side crash with a car on the left: effect shown {pool.SidecrashCar.activeSelf} at x {pool.SidecrashCar.transform.parent.localPosition.x:F2}, text at x {pool.SidecrashCarText.transform.localPosition.x:F2}");

        // Die clears GameAttribute's isPlaying and SaveMe sets it again. The second Die and
        // FinishGame both clear it, so the final reading is false.
        s.Player.Die();
        bool dead = !s.Game.IsPlaying();
        s.Game.SaveMe();
        bool saved = s.Game.IsPlaying();
        s.Player.Die();
        s.Game.FinishGame();
        steps(1);
        Console.WriteLine($"die {dead}, save me {saved}, die, finish: playing {s.Game.IsPlaying()}, fog {RenderSettings.fogColor}, skybox {texture(s)}");

        // OnDrawGizmos goes to the point object with no argument, and Gizmos prints what it would
        // draw.
        s.Point.gameObject.SendMessage("OnDrawGizmos", null);
    }

    /// <summary>
    /// Each step passes 0.1 s to Engine.Step, so steps(10) is one second.
    /// </summary>
    private static void steps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(0.1f);
        }
    }

    /// <summary>
    /// The skybox must already have "_FrontTex" set. GetTexture gives null for a name never set,
    /// and reading .name on null throws.
    /// </summary>
    private static string texture(GameScene s)
    {
        return s.Skybox.GetTexture("_FrontTex").name;
    }

    private static string flares(GameScene s)
    {
        return $"player flares {s.PlayerSiren.blueLight.GetComponent<LensFlare>().brightness:F1}/{s.PlayerSiren.redLight.GetComponent<LensFlare>().brightness:F1}, near enemy flare {s.RandomSiren.blueLight.GetComponent<LensFlare>().brightness:F1}, prop animator speed {s.RandomAnimator.speed:F2}";
    }

    /// <summary>
    /// Returns isPlaying of the first Animation under the coin whose object has the given name, or
    /// false when none matches.
    /// </summary>
    private static bool playing(CollectableType coin, string animation)
    {
        foreach (Animation child in coin.GetComponentsInChildren<Animation>())
        {
            if (child.name == animation)
                return child.isPlaying;
        }
        return false;
    }
}
