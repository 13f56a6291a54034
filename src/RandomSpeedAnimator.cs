/*
 * Picks a random base animator speed in [0.8, 1.2] and then scales it each frame by game state. A
 * base of 1.0 runs at 2.0 at night and 1.0 by day while playing, and at 1.0 at night and 0.5 by
 * day otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RandomSpeedAnimator : MonoBehaviour 
{
	private float speed;
    private Animator anim;

	void Start () 
	{
        anim = GetComponent<Animator>();
		anim.speed = speed = Random.Range(0.8f, 1.2f);
	}
	
	void Update () 
	{
		if(GameController.Instance.IsPlaying())
		{
			if(SettingMaterial.instance.IsNight())
			{
				if(anim.speed!=speed*2)
					anim.speed = speed*2;
			}
			else
			{
				if(anim.speed!=speed)
					anim.speed = speed;
			}
		}
		else
		{
			if(SettingMaterial.instance.IsNight())
			{
				if(anim.speed!=speed)
					anim.speed = speed;
			}
			else
			{
				if(anim.speed!=speed/2)
					anim.speed = speed/2;
			}
		}
	}
}
