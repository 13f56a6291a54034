/*
 * Draws an editor gizmo sphere of radius 0.1 in the chosen colour at this object's position.
 */
using UnityEngine;

public class PointSelection : MonoBehaviour
{
	public Color color;

    public void OnDrawGizmos()
    {
      Gizmos.color = this.color;
      Gizmos.DrawSphere(transform.position, .1f);
    }
}
