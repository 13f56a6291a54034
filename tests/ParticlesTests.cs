using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The player's particle effects, through the scene the program builds.
public class ParticlesTests
{
    private readonly GameScene s = GameScene.Build();

    private CharacterParticlesPool pool { get { return s.Pool; } }

    private Transform anchor(string name)
    {
        return GameScene.Get<Transform>(s.Particles, name);
    }

    private GameObject[] effects()
    {
        return Array.ConvertAll(GameScene.Effects, e => GameScene.Get<GameObject>(pool, e));
    }

    [Fact]
    public void PoolInstantiatesEachEffectAndResetsItsParents()
    {
        Assert.All(effects(), e => Assert.EndsWith("(Clone)", e.name));
        Assert.Equal("fallRampSecond", pool.FallRampSecond.name);
        Assert.Same(pool.FallRamp.transform, pool.FallRampSecond.transform.parent);
        Assert.Equal("text", pool.SidecrashCarText.name);
        Assert.Equal(new[] { "fireLeft", "fireRight" }, Array.ConvertAll(pool.NitroFires, f => f.name));

        s.Game.Play();
        pool.ResetPool();
        Assert.All(effects(), e => Assert.Same(pool.transform, e.transform.parent));
        Assert.Same(pool.transform, pool.FallRampSecond.transform.parent);
        Assert.Same(pool.transform, pool.SidecrashCarText.transform.parent);
    }

    [Fact]
    public void EffectsStartOffAndFollowTheirAnchorsOnPlay()
    {
        Engine.Step(0.1f);
        Assert.All(effects(), e => Assert.Equal(e == pool.Magnet, e.activeSelf));
        Assert.False(pool.Magnet.GetComponent<ParticleSystem>().emission.enabled);

        s.Game.Play();
        for (int i = 0; i < GameScene.Effects.Length; i++)
        {
            Transform effect = effects()[i].transform;
            Assert.Same(anchor(GameScene.Effects[i] + "Position"), effect.parent);
            Assert.True(effect.position == effect.parent.position);
        }
        Vector3 fire = anchor("nitroFirePosition").position;
        Assert.True(pool.NitroFires[0].transform.position == fire);
        Assert.True(pool.NitroFires[1].transform.position == new Vector3(-fire.x, fire.y, fire.z));
        s.Particles.EnableFallRamp();
        Assert.True(pool.FallRampSecond.activeSelf);

        GameScene.Set(s.Particles, "isBike", true);
        s.Particles.SetParticlesForPlayer();
        Vector3 center = new Vector3(pool.Nitro.transform.position.x, fire.y, fire.z);
        Assert.True(pool.NitroFires[0].transform.position == center && pool.NitroFires[1].transform.position == center);
        s.Particles.EnableFallRamp();
        Assert.False(pool.FallRampSecond.activeSelf);
    }

    [Fact]
    public void OneShotEffectsAreShownWhereAskedAndHiddenAfterTheirDuration()
    {
        Engine.Step(0.1f);
        s.Game.Play();
        Vector3 pickup = new Vector3(1, 2, 3);
        CharacterParticlesController p = s.Particles;
        (Action enable, GameObject effect)[] shots = {
            (p.EnableStartNitro, pool.StartNitro), (() => p.EnableCoin(pickup), pool.Coin), (() => p.EnableCoinBag(pickup), pool.CoinBag),
            (() => p.EnableBill(pickup), pool.Bill), (p.EnableBillFall, pool.BillFall), (() => p.EnableItem(pickup), pool.Item),
            (p.EnableInitialSkid, pool.InitialSkid), (() => p.EnableEnemyCoin(pickup), pool.EnemyCoin), (p.EnableEnemyHitCoins, pool.EnemyHitCoins),
            (p.EnableEnemyXLHitGetCoins, pool.EnemyXlHitCoins), (p.EnableFallRamp, pool.FallRamp) };
        foreach ((Action enable, GameObject effect) in shots)
        {
            float duration = effect.GetComponent<ParticleSystem>().duration;
            enable();
            Engine.Step(duration - 0.01f);
            Assert.True(effect.activeSelf, effect.name);
            Engine.Step(0.02f);
            Assert.False(effect.activeSelf, effect.name);
        }
        Assert.True(pool.Coin.transform.position == new Vector3(1, 2.1f, 3));
        Assert.True(pool.CoinBag.transform.position == new Vector3(1, 2.4f, 3));
        Assert.True(pool.Bill.transform.position == new Vector3(1, 2.4f, 3));
        Assert.True(pool.Item.transform.position == new Vector3(1, anchor("itemPosition").position.y, 4.5f));
        Assert.True(pool.EnemyCoin.transform.position == pickup);

        s.Player.gameObject.SendMessage("OnTriggerEnter", s.RampIni.GetComponent<Collider>());
        p.EnableCoin(pickup);
        Assert.True(anchor("coinPosition").localPosition == new Vector3(0, 0, 1.1f));
        s.Player.gameObject.SendMessage("OnTriggerEnter", s.RampFin.GetComponent<Collider>());
        Assert.False(s.Player.IsRamp());

        s.Attribute.SetPause(true);
        p.EnableBillFall();
        Engine.Step(10);
        Assert.True(pool.BillFall.activeSelf);
        s.Attribute.SetPause(false);
        Engine.Step(0.1f);
        Engine.Step(pool.BillFall.GetComponent<ParticleSystem>().duration);
        Assert.False(pool.BillFall.activeSelf);
    }

    [Fact]
    public void NitroEmitsPausesAndResumes()
    {
        Engine.Step(0.1f);
        s.Particles.EnableNitro();
        ParticleSystem[] systems = pool.Nitro.GetComponentsInChildren<ParticleSystem>();
        Assert.True(pool.Nitro.activeSelf);
        Assert.True(s.Particles.IsNitroActive());
        Assert.All(systems, n => Assert.True(n.emission.enabled));
        s.Particles.DisableNitro();
        Assert.False(s.Particles.IsNitroActive());
        Assert.All(systems, n => Assert.False(n.enableEmission));
        s.Particles.PauseNitro();
        Assert.True(systems[0].isPaused);
        s.Particles.ResumeNitro();
        Assert.True(systems[0].isPlaying);
    }

    [Fact]
    public void ShieldsAndMagnet()
    {
        Engine.Step(0.1f);
        s.Particles.EnableShield();
        Assert.True(pool.Shield.activeSelf && !pool.BrokenShield.activeSelf);
        s.Particles.DisableShield();
        Assert.True(!pool.Shield.activeSelf && pool.BrokenShield.activeSelf);
        s.Particles.EnableTemporaryShield();
        Assert.True(pool.TemporaryShield.activeSelf);
        s.Particles.DisableTemporaryShield();
        Assert.False(pool.TemporaryShield.activeSelf);
        ParticleSystem magnet = pool.Magnet.GetComponent<ParticleSystem>();
        s.Particles.EnableMagnet();
        Assert.True(pool.Magnet.activeSelf && magnet.enableEmission);
        s.Particles.DisableMagnet();
        Assert.False(magnet.enableEmission);
    }

    [Fact]
    public void CrashesShowTheirEffectOnTheObstaclesSideAndEndAfterTheirDuration()
    {
        Engine.Step(0.1f);
        s.Game.Play();
        s.Particles.EnableCrash(Vector3.zero, true, true, true);
        Assert.True(pool.CrashNitro.activeSelf);
        Assert.False(pool.SidecrashCar.activeSelf);
        Engine.Step(pool.CrashNitro.GetComponent<ParticleSystem>().duration + 0.01f);
        Assert.False(pool.CrashNitro.activeSelf);

        foreach (float side in new[] { -1f, 1f })
        {
            s.Particles.EnableCrash(new Vector3(side, 0, 5), true, true, false);
            Assert.True(pool.SidecrashCar.activeSelf);
            Assert.Equal(0.6f * side, anchor("sidecrashCarPosition").localPosition.x, 5);
            Assert.Equal(0.4f * side, pool.SidecrashCarText.transform.localPosition.x, 5);
        }

        s.Particles.EnableCrash(new Vector3(-1, 0, 5), true, false, false);
        Assert.Same(anchor("frontObstaclePosition"), pool.SidecrashObstacle.transform.parent);
        s.Particles.EnableCrash(new Vector3(-1, 0, 5), false, false, false);
        Assert.Same(anchor("sidecrashObstaclePosition"), pool.SidecrashObstacle.transform.parent);
        Assert.Equal(-0.4f, anchor("sidecrashObstaclePosition").localPosition.x, 5);

        float duration = pool.SidecrashObstacle.GetComponent<ParticleSystem>().duration;
        Engine.Step(duration * 0.6f);
        s.Particles.EnableCrash(new Vector3(1, 0, 5), false, false, false);
        Engine.Step(duration * 0.6f);
        Assert.True(pool.SidecrashObstacle.activeSelf);
        Engine.Step(duration * 0.5f);
        Assert.False(pool.SidecrashObstacle.activeSelf);
    }
}
