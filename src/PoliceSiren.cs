/*
 * Runs the same alternating blue and red flare ramp and looping siren as the player's siren, but
 * only while a condition holds. The condition is met when the game is playing and the object is a
 * barricade obstacle or lies within 30 units of the player, or when it belongs to a following
 * enemy while the main menu reports the enemy animation. Otherwise both flares go dark and the
 * sound stops. The parent Item and enemy controllers are looked up once in Start.
 */
using UnityEngine;

public class PoliceSiren : MonoBehaviour
{
	public GameObject blueLight;
	public GameObject redLight;
	private AudioSource sirena;
	private LensFlare blueFlare;
	private LensFlare redFlare;
	private Item item;
	private float maxBrightness=0;
	private float minBrightness=0;
	[HideInInspector]
	public bool enable=true;
	private float deltaBrightness =0;
	private float blueBrightness = 0;
	private float redBrightness = 0;
	private bool blueOn = true;
	private bool lightUp = true;
	private float distOn= 30.0f;
	private ControllerEnemyRandom enemyRandom;
    private ControllerEnemyFollow enemyFollow;
	private float shaderTime;
	
	void Start()
	{
		// A step of 0.1 with a maximum of 1 gives roughly ten frames up and ten frames down per
		// colour, plus one extra frame at each turn.
		deltaBrightness = 0.1f;
		maxBrightness = 1.0f;
		blueBrightness = redBrightness = minBrightness = 0.0f;
		blueOn = true;
		lightUp = true;
		item = transform.GetComponentInParent<Item>();
		sirena = transform.GetComponent<AudioSource>();
		sirena.maxDistance = distOn;
		blueFlare = blueLight.GetComponent<LensFlare>();
		redFlare = redLight.GetComponent<LensFlare>();
		blueFlare.fadeSpeed = redFlare.fadeSpeed = 10f;
		enemyRandom = GetComponentInParent<ControllerEnemyRandom>();
        enemyFollow = GetComponentInParent<ControllerEnemyFollow>();
	}
	
	void Update () 
	{
		if ( SettingMaterial.instance != null && Time.time - shaderTime > 0.1f)
		{
			shaderTime = Time.time;
			Shader.SetGlobalFloat("_Dist_Flare", SettingMaterial.instance.distance);
			Shader.SetGlobalVector("_QOffset_Flare", SettingMaterial.instance.offset);
		}

		// The distance test uses the full 3D distance to the player and compares it with distOn,
		// the same value set as the audio source's maxDistance.
		if ((enable && GameAttribute.gameAttribute.isPlaying &&((item != null && item.itemType == Item.TypeItem.Obstacle_Barricade) || ((transform.position - GameController.Instance.GetPlayerController().transform.position).magnitude <= distOn)))
		    || (IsEnemyFollow() && MainMenuSceneController.Instance.IsEnemyAnimation()))
		{
        if (!sirena.isPlaying)
        {
          sirena.pitch = 1;
          sirena.Play();
        }
        else if (IsEnemyRandom() && !enemyRandom.IsRunning())
        {
          sirena.pitch = -0.5f;
        }
        if (blueOn)
        {
          if (lightUp)
          {
            if (blueBrightness < maxBrightness)
              blueBrightness += deltaBrightness;
            else
              lightUp = false;
          }
          else
          {
            if (blueBrightness > minBrightness)
              blueBrightness -= deltaBrightness;
            else
            {
              lightUp = true;
              blueOn = false;
            }
          }
        }
        else
        {
          if (lightUp)
          {
            if (redBrightness < maxBrightness)
              redBrightness += deltaBrightness;
            else
              lightUp = false;
          }
          else
          {
            if (redBrightness > minBrightness)
              redBrightness -= deltaBrightness;
            else
            {
              lightUp = true;
              blueOn = true;
            }
          }
        }
		}
		else
		{
        // Only brightness is reset. blueOn and lightUp keep their values, so the cycle resumes
        // from the phase it was in when the siren switched off.
        blueBrightness = redBrightness = 0.0f;
        if (sirena.isPlaying)
          sirena.Stop();
		}
		blueFlare.brightness = blueBrightness;
		redFlare.brightness = redBrightness;
	}


  private bool IsEnemyRandom()
  {
    return enemyRandom != null;
  }

  private bool IsEnemyFollow()
  {
    return enemyFollow != null;
  }
}
