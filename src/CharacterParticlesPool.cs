/*
 * Creates one instance of each effect prefab and exposes the instances through a static Instance
 * for CharacterParticlesController. Awake sets the static reference and instantiates every prefab
 * at the pool's position with the prefab's own rotation. It also picks out child objects the
 * controller needs: the second fall-ramp effect, the car crash text and the nitro fires.
 * Controllers then reparent these instances onto a character, and ResetPool gathers them back
 * under the pool's transform. Instance is null until Awake has run, and a later pool's Awake
 * replaces it.
 */
using UnityEngine;

public class CharacterParticlesPool : MonoBehaviour
{
    /// <summary>
    /// Each prefab is instantiated once in Awake, which also reads its transform for the rotation.
    /// </summary>
    [SerializeField]
    [Header("Prefabs")]
    private GameObject
    startNitroPrefab,
    nitroPrefab,
    sidecrashObstaclePrefab,
    sidecrashCarPrefab,
    crashNitroPrefab,
    coinPrefab,
    billPrefab,
    billFallPrefab,
    itemPrefab,
    fallRampPrefab,
    initialSkidPrefab,
    shieldPrefab,
    coinBagPrefab,
    enemyHitCoinsPrefab,
    enemyXlHitCoinsPrefab,
    enemyCoinPrefab,
    brokenShieldPrefab,
    temporaryShieldPrefab,
    magnetPrefab;

    /// <summary>
    /// Live instances, one per prefab, plus two children found inside them. They are reparented by
    /// controllers and never destroyed here.
    /// </summary>
    private GameObject
    startNitro,
    nitro,
    sidecrashObstacle,
    sidecrashCar,
    crashNitro,
    coin,
    bill,
    billFall,
    item,
    fallRamp,
    initialSkid,
    shield,
    coinBag,
    enemyHitCoins,
    enemyXlHitCoins,
    enemyCoin,
    brokenShield,
    temporaryShield,
    magnet,
    sidecrashCarText,
    fallRampSecond;

    /// <summary>
    /// Every direct child of the nitro instance, in sibling order. The controller reads slots 0 and
    /// 1 as the left and right fires.
    /// </summary>
    private GameObject[] nitroFires;

    /// <summary>
    /// Set by the most recent Awake.
    /// </summary>
    private static CharacterParticlesPool instance;

    //Getters
    public GameObject StartNitro { get { return startNitro; } }
    public GameObject Nitro { get { return nitro; } }
    public GameObject SidecrashObstacle { get { return sidecrashObstacle; } }
    public GameObject SidecrashCar { get { return sidecrashCar; } }
    public GameObject CrashNitro { get { return crashNitro; } }
    public GameObject Coin { get { return coin; } }
    public GameObject Bill { get { return bill; } }
    public GameObject BillFall { get { return billFall; } }
    public GameObject Item { get { return item; } }
    public GameObject FallRamp { get { return fallRamp; } }
    public GameObject InitialSkid { get { return initialSkid; } }
    public GameObject Shield { get { return shield; } }
    public GameObject CoinBag { get { return coinBag; } }
    public GameObject EnemyHitCoins { get { return enemyHitCoins; } }
    public GameObject EnemyXlHitCoins { get { return enemyXlHitCoins; } }
    public GameObject EnemyCoin { get { return enemyCoin; } }
    public GameObject BrokenShield { get { return brokenShield; } }
    public GameObject TemporaryShield { get { return temporaryShield; } }
    public GameObject Magnet { get { return magnet; } }
    public GameObject SidecrashCarText { get { return sidecrashCarText; } }
    public GameObject FallRampSecond { get { return fallRampSecond; } }
    public GameObject[] NitroFires { get { return nitroFires; } }

    public static CharacterParticlesPool Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;

        // Instances are created without a parent, at the pool's position. They stay at the scene
        // root until SetParticlesForPlayer or ResetPool parents them.
        startNitro = Instantiate(startNitroPrefab, transform.position, startNitroPrefab.transform.rotation);
        nitro = Instantiate(nitroPrefab, transform.position, nitroPrefab.transform.rotation);
        sidecrashObstacle = Instantiate(sidecrashObstaclePrefab, transform.position, sidecrashObstaclePrefab.transform.rotation);
        sidecrashCar = Instantiate(sidecrashCarPrefab, transform.position, sidecrashCarPrefab.transform.rotation);
        crashNitro = Instantiate(crashNitroPrefab, transform.position, crashNitroPrefab.transform.rotation);
        coin = Instantiate(coinPrefab, transform.position, coinPrefab.transform.rotation);
        bill = Instantiate(billPrefab, transform.position, billPrefab.transform.rotation);
        billFall = Instantiate(billFallPrefab, transform.position, billFallPrefab.transform.rotation);
        item = Instantiate(itemPrefab, transform.position, itemPrefab.transform.rotation);
        fallRamp = Instantiate(fallRampPrefab, transform.position, fallRampPrefab.transform.rotation);
        initialSkid = Instantiate(initialSkidPrefab, transform.position, initialSkidPrefab.transform.rotation);
        shield = Instantiate(shieldPrefab, transform.position, shieldPrefab.transform.rotation);
        coinBag = Instantiate(coinBagPrefab, transform.position, coinBagPrefab.transform.rotation);
        enemyHitCoins = Instantiate(enemyHitCoinsPrefab, transform.position, enemyHitCoinsPrefab.transform.rotation);
        enemyXlHitCoins = Instantiate(enemyXlHitCoinsPrefab, transform.position, enemyXlHitCoinsPrefab.transform.rotation);
        enemyCoin = Instantiate(enemyCoinPrefab, transform.position, enemyCoinPrefab.transform.rotation);
        brokenShield = Instantiate(brokenShieldPrefab, transform.position, brokenShieldPrefab.transform.rotation);
        temporaryShield = Instantiate(temporaryShieldPrefab, transform.position, temporaryShieldPrefab.transform.rotation);
        magnet = Instantiate(magnetPrefab, transform.position, magnetPrefab.transform.rotation);

        // First child of the fall-ramp instance; the controller shows it only for cars.
        fallRampSecond = fallRamp.transform.GetChild(0).gameObject;

        // Takes the first child tagged ParticleChild as the car crash text. If no child has the
        // tag, the field ends up holding the last child; if there are no children, it stays null.
        for (int i = 0; i < sidecrashCar.transform.childCount; i++)
        {
            sidecrashCarText = sidecrashCar.transform.GetChild(i).gameObject;
            if (sidecrashCarText.CompareTag("ParticleChild"))
                break;
        }

        // The array is sized to the child count at Awake, while the children are still attached to
        // the nitro instance.
        nitroFires = new GameObject[nitro.transform.childCount];

        for (int i = 0; i < nitro.transform.childCount; i++)
        {
            nitroFires[i] = nitro.transform.GetChild(i).gameObject;
        }
    }

    public void ResetPool()
    {
        // Parents every instance back under the pool, keeping world positions. fallRampSecond and
        // sidecrashCarText are also moved here, which detaches them from the effects they were
        // children of.
        startNitro.transform.parent = transform;
        nitro.transform.parent = transform;
        sidecrashObstacle.transform.parent = transform;
        sidecrashCar.transform.parent = transform;
        crashNitro.transform.parent = transform;
        coin.transform.parent = transform;
        bill.transform.parent = transform;
        billFall.transform.parent = transform;
        item.transform.parent = transform;
        fallRamp.transform.parent = transform;
        initialSkid.transform.parent = transform;
        shield.transform.parent = transform;
        coinBag.transform.parent = transform;
        enemyHitCoins.transform.parent = transform;
        enemyXlHitCoins.transform.parent = transform;
        enemyCoin.transform.parent = transform;
        brokenShield.transform.parent = transform;
        temporaryShield.transform.parent = transform;
        magnet.transform.parent = transform;
        fallRampSecond.transform.parent = transform;
        sidecrashCarText.transform.parent = transform;
    }
}
