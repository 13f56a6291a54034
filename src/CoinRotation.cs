/*
 * Starts a collectable's rotation or scale routines when its collider enters this trigger, at most
 * once every 10 seconds per collectable.
 */
using UnityEngine;

public class CoinRotation : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        CollectableType collectableType = col.GetComponent<CollectableType>();

        if(collectableType != null && (Time.time - collectableType.detectedTime) > 10f)
        {
            // detectedTime is stamped before the routines run, so repeated entries inside the
            // window are ignored.
            collectableType.detectedTime = Time.time;

            if(collectableType.itemRotate)
                collectableType.ItemInitRotate();

            if (collectableType.itemBackRotate)
                collectableType.ItemBackInitRotate();

            if (collectableType.itemBackScale)
                collectableType.ItemBackInitScale();

        }
    }
}
