/*
 * Places and times the pooled effect objects held by CharacterParticlesPool.Instance around one
 * character. Start caches each effect's duration, collects the nitro systems with emission off,
 * and switches the effects off. Each time GameController raises OnPlay, SetParticlesForPlayer
 * reparents every pooled effect onto this character's anchor transforms. One-shot effects are
 * switched on by an Enable method and switched off by a coroutine after their cached duration,
 * while nitro, shields and magnet stay on until a matching Disable call. Crash effects share one
 * coroutine handle so that a repeated crash can restart its effect.
 */
using System.Collections;
using UnityEngine;

public class CharacterParticlesController : MonoBehaviour
{
    /// <summary>
    /// Anchor transforms on the character. SetParticlesForPlayer parents a pooled effect to most of
    /// them, so later code moves an effect by moving its anchor. frontObstaclePosition is used only
    /// for front crashes, and nitroFirePosition only to place the two nitro fires.
    /// </summary>
    [Header("Position")]
    [SerializeField]
    [Space(5.0f, order = 0)]
    private Transform
    startNitroPosition,
    nitroPosition,
    nitroFirePosition,
    sidecrashObstaclePosition,
    frontObstaclePosition,
    sidecrashCarPosition,
    crashNitroPosition,
    coinPosition,
    billPosition,
    billFallPosition,
    itemPosition,
    fallRampPosition,
    initialSkidPosition,
    coinBagPosition,
    enemyCoinPosition,
    enemyHitCoinsPosition,
    enemyXlHitCoinsPosition,
    brokenShieldPosition,
    magnetPosition,
    shieldPosition,
    temporaryShieldPosition;

    /// <summary>
    /// Offsets the Enable methods add to the passed position. coinY, billY and coinBagY lift it on
    /// y, and itemY is added to z. sidecrashCarTextPosition is the x magnitude given to the car
    /// crash text in setCrashPosition.
    /// </summary>
    [Header("Y")]
    [SerializeField]
    [Space(5.0f, order = 0)]
    private float
    coinY = 0.1f,
    billY = 0.4f,
    itemY = 1.5f,
    coinBagY = 0.4f,
    sidecrashCarTextPosition = 0.4f;

    /// <summary>
    /// Local position given to the coin anchor, in place of the collected position, while the
    /// parent Controller reports a ramp.
    /// </summary>
    [SerializeField]
    private Vector3 coinPosRamp = new Vector3(0, 0, 1.1f);

    /// <summary>
    /// Chooses the bike layout: both nitro fires centred, and no second fall-ramp effect.
    /// </summary>
    [SerializeField]
    [Space(5.0f, order = 0)]
    private bool isBike;

    /// <summary>
    /// Seconds each one-shot effect stays on, read once in initDurations from the pooled root's
    /// ParticleSystem duration. Changing a prefab's duration changes these waits.
    /// </summary>
    private float
    startNitroDuration,
    sidecrashObstacleDuration,
    sidecrashCarDuration,
    crashNitroDuration,
    coinDuration,
    billDuration,
    billFallDuration,
    itemDuration,
    fallRampDuration,
    initialSkidDuration,
    coinBagDuration,
    enemyHitCoinsDuration,
    enemyXLHitCoinsDuration,
    enemyCoinDuration;

    private GameObject nitro;
    /// <summary>
    /// Nitro emitters collected at Start. The root Nitro system is always in the last slot, and
    /// IsNitroActive reads slot 0.
    /// </summary>
    private ParticleSystem[] nitroParticles;
    /// <summary>
    /// Cached in DisableAll. The EmissionModule writes through to the magnet system, so
    /// EnableMagnet and DisableMagnet depend on DisableAll having run first.
    /// </summary>
    private ParticleSystem.EmissionModule magnetEmission;

    /// <summary>
    /// Handle of the latest crash disable coroutine, whichever crash effect it belongs to.
    /// enableCrash stops it before restarting an effect that is still on.
    /// </summary>
    Coroutine crashCoroutine;

    void Start()
    {
        InitParticles();
    }

    private void OnEnable()
    {
        // Subscribes only while enabled, so a disabled character is not repositioned on OnPlay.
        // GameController.Instance must already exist when this runs.
        GameController.Instance.OnPlay += SetParticlesForPlayer;
    }

    private void OnDisable()
    {
        GameController.Instance.OnPlay -= SetParticlesForPlayer;
    }

    private void InitParticles()
    {
        initDurations();
        // Nitro systems are gathered before DisableAll deactivates Nitro, because
        // GetComponentsInChildren without includeInactive finds nothing under an inactive object.
        initNitroParticleSystem();

        DisableAll();
    }

    private void initDurations()
    {
        // Each value is the main duration of the ParticleSystem on the pooled root object, not of
        // its children.
        startNitroDuration = CharacterParticlesPool.Instance.StartNitro.GetComponent<ParticleSystem>().duration;
        sidecrashObstacleDuration = CharacterParticlesPool.Instance.SidecrashObstacle.GetComponent<ParticleSystem>().duration;
        sidecrashCarDuration = CharacterParticlesPool.Instance.SidecrashCar.GetComponent<ParticleSystem>().duration;
        crashNitroDuration = CharacterParticlesPool.Instance.CrashNitro.GetComponent<ParticleSystem>().duration;
        coinDuration = CharacterParticlesPool.Instance.Coin.GetComponent<ParticleSystem>().duration;
        billDuration = CharacterParticlesPool.Instance.Bill.GetComponent<ParticleSystem>().duration;
        billFallDuration = CharacterParticlesPool.Instance.BillFall.GetComponent<ParticleSystem>().duration;
        itemDuration = CharacterParticlesPool.Instance.Item.GetComponent<ParticleSystem>().duration;
        fallRampDuration = CharacterParticlesPool.Instance.FallRamp.GetComponent<ParticleSystem>().duration;
        initialSkidDuration = CharacterParticlesPool.Instance.InitialSkid.GetComponent<ParticleSystem>().duration;
        coinBagDuration = CharacterParticlesPool.Instance.CoinBag.GetComponent<ParticleSystem>().duration;
        enemyHitCoinsDuration = CharacterParticlesPool.Instance.EnemyHitCoins.GetComponent<ParticleSystem>().duration;
        enemyXLHitCoinsDuration = CharacterParticlesPool.Instance.EnemyXlHitCoins.GetComponent<ParticleSystem>().duration;
        enemyCoinDuration = CharacterParticlesPool.Instance.EnemyCoin.GetComponent<ParticleSystem>().duration;
    }

    private void initNitroParticleSystem()
    {
        ParticleSystem[] systems = CharacterParticlesPool.Instance.Nitro.GetComponentsInChildren<ParticleSystem>();
        // The array is one slot longer than the systems found; for example, 3 found gives 4 slots,
        // and the last slot is filled below.
        nitroParticles = new ParticleSystem[systems.Length + 1];

        for (int i = 0; i < systems.Length; i++)
        {
            ParticleSystem system = systems[i];
            // Emission is turned off here for the found systems only; EnableNitro later turns it
            // on for every slot.
            system.enableEmission = false;
            nitroParticles[i] = system;
        }

        nitroParticles[nitroParticles.Length - 1] = CharacterParticlesPool.Instance.Nitro.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Deactivates every pooled effect except the magnet. The magnet stays active and only has its
    /// emission cut, so particles it has already emitted finish their lifetime.
    /// </summary>
    public void DisableAll()
    {
        CharacterParticlesPool.Instance.StartNitro.SetActive(false);
        CharacterParticlesPool.Instance.Nitro.SetActive(false);
        CharacterParticlesPool.Instance.SidecrashObstacle.SetActive(false);
        CharacterParticlesPool.Instance.SidecrashCar.SetActive(false);
        CharacterParticlesPool.Instance.CrashNitro.SetActive(false);
        CharacterParticlesPool.Instance.Coin.SetActive(false);
        CharacterParticlesPool.Instance.Bill.SetActive(false);
        CharacterParticlesPool.Instance.BillFall.SetActive(false);
        CharacterParticlesPool.Instance.Item.SetActive(false);
        CharacterParticlesPool.Instance.FallRamp.SetActive(false);
        CharacterParticlesPool.Instance.InitialSkid.SetActive(false);
        CharacterParticlesPool.Instance.Shield.SetActive(false);
        CharacterParticlesPool.Instance.CoinBag.SetActive(false);
        CharacterParticlesPool.Instance.EnemyHitCoins.SetActive(false);
        CharacterParticlesPool.Instance.EnemyXlHitCoins.SetActive(false);
        CharacterParticlesPool.Instance.EnemyCoin.SetActive(false);
        CharacterParticlesPool.Instance.BrokenShield.SetActive(false);
        CharacterParticlesPool.Instance.TemporaryShield.SetActive(false);
        magnetEmission = CharacterParticlesPool.Instance.Magnet.GetComponent<ParticleSystem>().emission;
        magnetEmission.enabled = false;
    }

    /// <summary>
    /// Parents each effect to its anchor, then places the nitro fires. setFirePosition comes last
    /// because the bike layout reads Nitro's new world x.
    /// </summary>
    public void SetParticlesForPlayer()
    {
        setParticlePosition(CharacterParticlesPool.Instance.StartNitro, startNitroPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Nitro, nitroPosition);

        setParticlePosition(CharacterParticlesPool.Instance.SidecrashObstacle, sidecrashObstaclePosition);

        setParticlePosition(CharacterParticlesPool.Instance.SidecrashCar, sidecrashCarPosition);

        setParticlePosition(CharacterParticlesPool.Instance.CrashNitro, crashNitroPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Coin, coinPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Bill, billPosition);

        setParticlePosition(CharacterParticlesPool.Instance.BillFall, billFallPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Item, itemPosition);

        setParticlePosition(CharacterParticlesPool.Instance.FallRamp, fallRampPosition);

        setParticlePosition(CharacterParticlesPool.Instance.InitialSkid, initialSkidPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Shield, shieldPosition);

        setParticlePosition(CharacterParticlesPool.Instance.CoinBag, coinBagPosition);

        setParticlePosition(CharacterParticlesPool.Instance.EnemyHitCoins, enemyHitCoinsPosition);

        setParticlePosition(CharacterParticlesPool.Instance.EnemyXlHitCoins, enemyXlHitCoinsPosition);

        setParticlePosition(CharacterParticlesPool.Instance.EnemyCoin, enemyCoinPosition);

        setParticlePosition(CharacterParticlesPool.Instance.BrokenShield, brokenShieldPosition);

        setParticlePosition(CharacterParticlesPool.Instance.TemporaryShield, temporaryShieldPosition);

        setParticlePosition(CharacterParticlesPool.Instance.Magnet, magnetPosition);

        setFirePosition();
    }

    /// <summary>
    /// If this is called again while the effect is on, the earlier DisableParticle coroutine stays
    /// in place and still switches the effect off after its own wait. The same holds for the other
    /// one-shot Enable methods.
    /// </summary>
    public void EnableStartNitro()
    {
        CharacterParticlesPool.Instance.StartNitro.SetActive(true);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.StartNitro, startNitroDuration));
    }

    public void EnableNitro()
    {
        // Nitro stays on until DisableNitro, which leaves the object active and only stops
        // emission.
        CharacterParticlesPool.Instance.Nitro.SetActive(true);
        foreach (ParticleSystem system in nitroParticles)
        {
            var emission = system.emission;
            emission.enabled = true;
        }
    }

    private void setFirePosition()
    {
        // NitroFires must hold at least two children of the Nitro object.
        GameObject fireLeft = CharacterParticlesPool.Instance.NitroFires[0];
        GameObject fireRight = CharacterParticlesPool.Instance.NitroFires[1];

        if (!isBike)
        {
            // For a car, the right fire mirrors the left across world x = 0. An anchor at (0.6, 1,
            // -2) puts the fires at (0.6, 1, -2) and (-0.6, 1, -2).
            fireLeft.transform.position = nitroFirePosition.position;
            fireRight.transform.position = new Vector3(-nitroFirePosition.position.x, nitroFirePosition.position.y, nitroFirePosition.position.z);
        }
        else
        {
            // For a bike, both fires sit at Nitro's world x with the anchor's y and z.
            Vector3 centerPos = new Vector3(CharacterParticlesPool.Instance.Nitro.transform.position.x, nitroFirePosition.position.y, nitroFirePosition.position.z);
            fireRight.transform.position = centerPos;
            fireLeft.transform.position = centerPos;
        }
    }

    public void DisableNitro()
    {
        foreach (ParticleSystem system in nitroParticles)
        {
            var emission = system.emission;
            emission.enabled = false;
        }
    }

    public bool IsNitroActive()
    {
        // The first system's emission flag stands for all of them; this holds while only
        // EnableNitro and DisableNitro change the flags.
        return nitroParticles[0].emission.enabled;
    }

    public void PauseNitro()
    {
        // Pause and Play act on the root Nitro system and, through the default withChildren
        // argument, on its child systems. Emission flags are left as they are.
        CharacterParticlesPool.Instance.Nitro.GetComponent<ParticleSystem>().Pause();
    }

    public void ResumeNitro()
    {
        CharacterParticlesPool.Instance.Nitro.GetComponent<ParticleSystem>().Play();
    }

    public void EnableShield()
    {
        // The shield and broken shield are kept exclusive. Enabling the shield hides the broken
        // one, and DisableShield shows it, where it stays until EnableShield or DisableAll.
        CharacterParticlesPool.Instance.Shield.SetActive(true);
        CharacterParticlesPool.Instance.BrokenShield.SetActive(false);
    }

    public void EnableTemporaryShield()
    {
        // The temporary shield toggles independently of the regular shield.
        CharacterParticlesPool.Instance.TemporaryShield.SetActive(true);
    }

    public void DisableShield()
    {
        CharacterParticlesPool.Instance.Shield.SetActive(false);
        CharacterParticlesPool.Instance.BrokenShield.SetActive(true);
    }

    public void DisableTemporaryShield()
    {
        CharacterParticlesPool.Instance.TemporaryShield.SetActive(false);
    }

    public void EnableMagnet()
    {
        // SetActive(true) makes sure the object is on before emission resumes. DisableMagnet only
        // cuts emission and leaves the object active.
        CharacterParticlesPool.Instance.Magnet.SetActive(true);
        magnetEmission.enabled = true;
    }

    public void DisableMagnet()
    {
        magnetEmission.enabled = false;
    }

    public void EnableCoin(Vector3 pos)
    {
        CharacterParticlesPool.Instance.Coin.SetActive(true);

        // The Controller on this object or a parent decides placement. On a ramp the anchor gets
        // the fixed local offset coinPosRamp. Otherwise it moves to the collected position lifted
        // by coinY, so (2, 0, 5) becomes (2, 0.1, 5) with the default 0.1.
        if (gameObject.GetComponentInParent<Controller>().IsRamp())
        {
            coinPosition.localPosition = coinPosRamp;
        }
        else
        {
            coinPosition.position = new Vector3(pos.x, pos.y + coinY, pos.z);
        }

        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.Coin, coinDuration));
    }

    public void EnableCoinBag(Vector3 pos)
    {
        CharacterParticlesPool.Instance.CoinBag.SetActive(true);
        // Same lift as the coin: (2, 0, 5) with coinBagY 0.4 puts the anchor at (2, 0.4, 5).
        coinBagPosition.position = new Vector3(pos.x, pos.y + coinBagY, pos.z);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.CoinBag, coinBagDuration));
    }

    public void EnableInitialSkid()
    {
        CharacterParticlesPool.Instance.InitialSkid.SetActive(true);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.InitialSkid, initialSkidDuration));
    }

    public void EnableEnemyHitCoins()
    {
        CharacterParticlesPool.Instance.EnemyHitCoins.SetActive(true);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.EnemyHitCoins, enemyHitCoinsDuration));
    }

    /// <summary>
    /// Only one crash effect plays per call, in priority order: a nitro crash wins over a side
    /// crash with a car, which wins over an obstacle crash. The nitro crash stays where
    /// SetParticlesForPlayer put it; obstaclePos only decides which side the car and side-obstacle
    /// effects appear on.
    /// </summary>
    public void EnableCrash(Vector3 obstaclePos, bool isFrontCrash, bool isCrashSideWithCar, bool isNitroActive)
    {
        if (isNitroActive)
        {
            enableCrash(CharacterParticlesPool.Instance.CrashNitro);
            crashCoroutine = StartCoroutine(DisableCrash(CharacterParticlesPool.Instance.CrashNitro, crashNitroDuration));
        }
        else if (isCrashSideWithCar)
        {
            // The car crash text is flipped to the same side as the effect.
            setCrashPosition(obstaclePos, sidecrashCarPosition, CharacterParticlesPool.Instance.SidecrashCarText);
            enableCrash(CharacterParticlesPool.Instance.SidecrashCar);
            crashCoroutine = StartCoroutine(DisableCrash(CharacterParticlesPool.Instance.SidecrashCar, sidecrashCarDuration));
        }
        else
        {
            if (isFrontCrash)
            {
                // Reparenting moves the shared obstacle effect between the front and side anchors,
                // so its position follows the last kind of obstacle crash.
                setParticlePosition(CharacterParticlesPool.Instance.SidecrashObstacle, frontObstaclePosition);
                enableCrash(CharacterParticlesPool.Instance.SidecrashObstacle);
            }
            else
            {
                setParticlePosition(CharacterParticlesPool.Instance.SidecrashObstacle, sidecrashObstaclePosition);
                enableCrash(CharacterParticlesPool.Instance.SidecrashObstacle);
                // Flipping the anchor after enabling still moves the effect, because the effect is
                // the anchor's child.
                setCrashPosition(obstaclePos, sidecrashObstaclePosition);
            }
            // Both obstacle branches share one disable timer.
            crashCoroutine = StartCoroutine(DisableCrash(CharacterParticlesPool.Instance.SidecrashObstacle, sidecrashObstacleDuration));

        }
    }

    /// <summary>
    /// Restarts a crash effect that is still showing. It stops the pending disable coroutine so
    /// that the coroutine cannot switch the new effect off early, then toggles the object off and
    /// on. An inactive effect is simply activated.
    /// </summary>
    private void enableCrash(GameObject particle)
    {
        if (particle.activeSelf)
        {
            if (crashCoroutine != null)
            {
                StopCoroutine(crashCoroutine);
            }

            particle.SetActive(false);
        }

        particle.SetActive(true);
    }

    /// <summary>
    /// Moves the anchor to the side of the character where the obstacle is, keeping the anchor's
    /// local x magnitude. With the obstacle at x 3, the character at x 1 and the anchor at local x
    /// -0.5, positionDif is 2 and the anchor goes to 0.5; the text then goes to 0.4, the default
    /// sidecrashCarTextPosition. Mathf.Sign returns 1 for 0, so an obstacle at the same x counts as
    /// the positive side.
    /// </summary>
    private void setCrashPosition(Vector3 obstaclePos, Transform particlePosition, GameObject crashText = null)
    {
        float positionDif = obstaclePos.x - transform.position.x;
        particlePosition.localPosition = new Vector3(Mathf.Abs(particlePosition.localPosition.x) * Mathf.Sign(positionDif), particlePosition.localPosition.y,
            particlePosition.localPosition.z);
        if (crashText != null)
        {
            crashText.transform.localPosition = new Vector3(sidecrashCarTextPosition * Mathf.Sign(particlePosition.localPosition.x), crashText.transform.localPosition.y,
                crashText.transform.localPosition.z);
        }

    }

    /// <summary>
    /// Same timing as DisableParticle; EnableCrash stores its handle in crashCoroutine.
    /// </summary>
    public IEnumerator DisableCrash(GameObject particle, float duration)
    {
        if (Time.timeScale == 0)
        {
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(duration);

        if (Time.timeScale == 0)
        {
            yield return new WaitForFixedUpdate();
        }

        particle.SetActive(false);
    }

    public void EnableEnemyXLHitGetCoins()
    {
        CharacterParticlesPool.Instance.EnemyXlHitCoins.SetActive(true);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.EnemyXlHitCoins, enemyXLHitCoinsDuration));
    }

    public void EnableEnemyCoin(Vector3 pos)
    {
        CharacterParticlesPool.Instance.EnemyCoin.SetActive(true);
        // Unlike the coin and the bill, this anchor takes the passed position with no offset.
        enemyCoinPosition.position = pos;

        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.EnemyCoin, enemyCoinDuration));
    }

    public void EnableBill(Vector3 pos)
    {
        CharacterParticlesPool.Instance.Bill.SetActive(true);
        billPosition.position = new Vector3(pos.x, pos.y + billY, pos.z);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.Bill, billDuration));
    }

    public void EnableBillFall()
    {
        CharacterParticlesPool.Instance.BillFall.SetActive(true);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.BillFall, billFallDuration));
    }

    public void EnableItem(Vector3 pos)
    {
        CharacterParticlesPool.Instance.Item.SetActive(true);
        // itemY is added to z, not y, and the anchor keeps its own height. With the default itemY,
        // pos (1, 0, 10) puts the anchor at (1, current y, 11.5).
        itemPosition.position = new Vector3(pos.x, itemPosition.position.y, pos.z + itemY);
        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.Item, itemDuration));
    }

    public void EnableFallRamp()
    {
        CharacterParticlesPool.Instance.FallRamp.SetActive(true);
        // The second effect, the first child of FallRamp taken by the pool, is shown only for a
        // car.
        if (isBike)
        {
            CharacterParticlesPool.Instance.FallRampSecond.SetActive(false);
        }
        else if (!isBike)
        {
            CharacterParticlesPool.Instance.FallRampSecond.SetActive(true);
        }

        StartCoroutine(DisableParticle(CharacterParticlesPool.Instance.FallRamp, fallRampDuration));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so it stalls while Time.timeScale is 0. The
    /// WaitForFixedUpdate before and after holds the coroutine until a fixed step runs, and fixed
    /// steps do not run at timeScale 0, so the effect is not switched off during a pause.
    /// </summary>
    private IEnumerator DisableParticle(GameObject particle, float particleDuration)
    {
        if (Time.timeScale == 0)
        {
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(particleDuration);

        if (Time.timeScale == 0)
        {
            yield return new WaitForFixedUpdate();
        }

        particle.SetActive(false);
    }

    private static void setParticlePosition(GameObject particle, Transform particlePosition)
    {
        // Assigning parent keeps the world position, so local position and scale are then reset to
        // put the effect exactly on the anchor at unit scale. Rotation is left as it ends up.
        particle.transform.parent = particlePosition;
        particle.transform.localPosition = Vector3.zero;
        particle.transform.localScale = Vector3.one;
    }

}
