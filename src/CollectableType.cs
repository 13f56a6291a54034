/*
 * Holds a coin's detection time, which starts at float.MinValue, and three flags. Each
 * Item...Init... method starts its serialized Animation, so an unassigned one throws.
 */
using UnityEngine;

public class CollectableType : MonoBehaviour
{
    public float detectedTime = float.MinValue;

    public bool
    itemRotate,
    itemBackRotate,
    itemBackScale;

    [SerializeField]
    private Animation
    itemRotateAnimation,
    itemBackRotateAnimation,
    itemBackScaleAnimation;

    public void ItemInitRotate()
    {
        itemRotateAnimation.Play();
    }

    public void ItemBackInitRotate()
    {
        itemBackRotateAnimation.Play();
    }

    public void ItemBackInitScale()
    {
        itemBackScaleAnimation.Play();
    }
}
