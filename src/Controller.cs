/*
 * Tracks whether this object is on a ramp and raises OnEnterTunnel from trigger contacts. Die ends
 * play by clearing GameAttribute.gameAttribute's isPlaying, then raises OnPlayerDead.
 */
using System;
using UnityEngine;

public class Controller : MonoBehaviour
{
    public event Action OnEnterTunnel;

    public event Action OnPlayerDead;

    private bool isRamp;

    public bool IsRamp()
    {
        return isRamp;
    }

    private void OnTriggerEnter(Collider col)
    {
        Ramp ramp = col.GetComponent<Ramp>();
        if (ramp != null && ramp.ini)
            isRamp = true;
        // This check runs after the ini check, so a Ramp flagged both ways leaves isRamp false.
        if (ramp != null && ramp.fin)
            isRamp = false;

        Item item = col.GetComponent<Item>();
        if (item != null && isTunnelEntrance(item.itemType))
            OnEnterTunnel?.Invoke();
    }

    private static bool isTunnelEntrance(Item.TypeItem itemType)
    {
        foreach (TunnelType.LaneType laneType in TunnelType.LaneTypes)
        {
            if (TunnelType.GetTunnel(TunnelType.BuildingType.Entrance, laneType).EqualsTo(itemType))
                return true;
        }
        return false;
    }

    public void Die()
    {
        GameAttribute.gameAttribute.isPlaying = false;
        OnPlayerDead?.Invoke();
    }
}
