/*
 * Links a ramp piece to its sibling ground ramp and ground platform and answers geometry queries
 * about them: rotations along the ramp, world bounds of box colliders and the height of the
 * platform's top.
 */
using UnityEngine;

public class Ramp : MonoBehaviour
{

	public bool ini=false;
	public bool fin=false;
	public bool groundRamp = false;
	public bool groundPlatform = false;
	private Transform ramp;
	private Transform platform;

	void Start ()
	{
		// Scans every child of the parent, this object included. If several siblings carry the
		// same flag, the last one found is kept; if none carries it, the field stays null and the
		// getters that use it cannot work.
		foreach(Transform t in transform.parent)
		{
			Ramp r = t.GetComponent<Ramp>();
			if(r!=null && r.groundRamp)
				ramp = t;
			if(r!=null && r.groundPlatform)
				platform = t;
		}
	}
	
	public Quaternion GetRampRot()
	{
		return Quaternion.LookRotation(ramp.forward,ramp.up);
	}
	
	public Quaternion GetRampInvRot()
	{
		// Reflecting across the horizontal plane flips only the vertical part of the forward
		// vector, so an upward slope (0, 0.5, 0.87) becomes a downward one (0, -0.5, 0.87).
		return Quaternion.LookRotation(Vector3.Reflect(ramp.forward,Vector3.up));
	}

	public bool PlatformAfterRamp ()
	{
		return platform != null;
	}

	private Vector3 GetBoxCenter( BoxCollider box = null )
	{
		if ( box == null )
		{
			box = GetComponent<BoxCollider>();
		}

		return new Vector3( box.center.x * transform.localScale.x, box.center.y * transform.localScale.y, box.center.z * transform.localScale.z );
	}

	private Vector3 GetBoxSize( BoxCollider box = null )
	{
		if ( box == null )
		{
			box = GetComponent<BoxCollider>();
		}

		return new Vector3( box.size.x * transform.localScale.x, box.size.y * transform.localScale.y, box.size.z * transform.localScale.z );
	}

	public Vector3 GetBoxMax( BoxCollider box = null )
	{
		if ( box == null )
		{
			box = GetComponent<BoxCollider>();
		}

		return box.bounds.max;
	}
	
	public Vector3 GetBoxMin( BoxCollider box = null )
	{
		if ( box == null )
		{
			box = GetComponent<BoxCollider>();
		}

		return box.bounds.min;
	}
	
	public Vector3 GetGroundRampMax()
	{
		BoxCollider box = ramp.GetComponent<BoxCollider>();
		return GetBoxMax(box);
	}
	
	public Vector3 GetGroundRampMin()
	{
		BoxCollider box = ramp.GetComponent<BoxCollider>();
		return GetBoxMin(box);
	}
	
	public float GetPlatformHeight()
	{
		BoxCollider box = platform.GetComponent<BoxCollider>();

		// Adds the scaled collider centre and half the scaled height to the platform's y to reach
		// the top of the box. For example, y 2, centre 0.5, size 1 and unit scale give 3.
		return platform.position.y + GetBoxCenter( box ).y + GetBoxSize( box ).y / 2.0f;
	}
	
	public Transform GetRamp()
	{
		return ramp;
	}
	
	public Transform GetPlatform()
	{
		return platform;
	}
}
