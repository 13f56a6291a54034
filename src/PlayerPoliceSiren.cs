/*
 * Keeps a siren sound looping and alternates a blue and a red lens flare: one colour ramps up to
 * the maximum and back down to the minimum, then the other colour takes over. It also pushes the
 * flare shader globals from SettingMaterial at most once every 0.1 seconds of game time.
 */
using UnityEngine;

public class PlayerPoliceSiren : MonoBehaviour
{
	public GameObject blueLight;
	public GameObject redLight;
	private AudioSource sirena;
	private LensFlare blueFlare;
	private LensFlare redFlare;
	private float minBrightness = 0.0f;
	[SerializeField]
	private float maxBrightness = 1.0f;
	[SerializeField]
	private float deltaBrightness = 1.0f;
	private float blueBrightness=0.0f;
	private float redBrightness=0.0f;
	private bool blueOn=true;
	private bool lightUp=true;
	private float distOn = 30.0f;
	private float shaderTime;

	
	void Start()
	{
		blueBrightness = redBrightness = minBrightness = 0.0f;
		blueOn = true;
		lightUp = true;
		sirena = transform.GetComponent<AudioSource>();
		sirena.maxDistance = distOn;
		blueFlare = blueLight.GetComponent<LensFlare>();
		redFlare = redLight.GetComponent<LensFlare>();
		blueFlare.fadeSpeed = redFlare.fadeSpeed = 10f;
	}
	
	void Update () 
	{
		// shaderTime starts at 0, so the first push happens once Time.time passes 0.1, and each
		// later push waits at least another 0.1 seconds.
		if ( SettingMaterial.instance != null && Time.time - shaderTime > 0.1f)
		{
			shaderTime = Time.time;
			Shader.SetGlobalFloat("_Dist_Flare", SettingMaterial.instance.distance);
			Shader.SetGlobalVector("_QOffset_Flare", SettingMaterial.instance.offset);
		}

		if (!sirena.isPlaying)
		{
			sirena.pitch = 1;
			sirena.Play();
		}

		// Brightness changes by one step per frame, not per second. With the defaults (step 1, max
		// 1) blue goes 0 to 1, holds one frame while lightUp flips, drops to 0, then holds one
		// frame while switching to red, so each colour takes four frames.
		if(blueOn)
		{
			if(lightUp)
			{
				if(blueBrightness < maxBrightness)
					blueBrightness += deltaBrightness;
				else
					lightUp = false;
			}
			else
			{
				if(blueBrightness > minBrightness)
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
			if(lightUp)
			{
				if(redBrightness < maxBrightness)
					redBrightness += deltaBrightness;
				else
					lightUp = false;
			}
			else
			{
				if(redBrightness > minBrightness)
					redBrightness -= deltaBrightness;
				else
				{
					lightUp = true;
					blueOn = true;
				}
			}
		}
		blueFlare.brightness = blueBrightness;
		redFlare.brightness = redBrightness;
	}
}
