/*
 * Maps a theme id to a floor, cross-center or cross-side material by indexing the matching
 * serialized array. An id outside an array's bounds throws IndexOutOfRangeException.
 */
using UnityEngine;

public class FloorMaterialSelector : MonoBehaviour
{
    [SerializeField]
    private Material[]
    floorMaterials,
    crossCenterMaterials,
    crossSideMaterials;

    public Material GetMaterialForTheme(int themeId)
    {
        return floorMaterials[themeId];
    }

    public Material GetCrossCenterMaterialForTheme(int themeId)
    {
        return crossCenterMaterials[themeId];
    }

    public Material GetCrossSideMaterialForTheme(int themeId)
    {
        return crossSideMaterials[themeId];
    }
}
