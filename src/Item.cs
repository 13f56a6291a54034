/*
 * Tags an object with a TypeItem kind, such as a barricade or a tunnel piece. Controller checks
 * this kind to detect tunnel entrances.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public TypeItem itemType;

    public enum TypeItem
    {
        Obstacle_Barricade,
        TunnelEntrance,
        TunnelEntrance2L,
        TunnelEntrance2R,
        TunnelCorridor,
        TunnelCorridor2L,
        TunnelCorridor2R,
        TunnelExit,
        TunnelExit2L,
        TunnelExit2R
    }
}
