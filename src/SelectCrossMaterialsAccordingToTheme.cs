/*
 * Each time the object is enabled, looks up the cross centre and cross side materials for the
 * current theme and assigns them to the two renderer arrays.
 */
using UnityEngine;

public class SelectCrossMaterialsAccordingToTheme : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer[] centerRenderers;

    [SerializeField]
    private MeshRenderer[] sideRenderers;

    [SerializeField]
    private FloorMaterialSelector floorMaterialSelector;

    private void OnEnable()
    {
        setMaterialTo( centerRenderers, floorMaterialSelector.GetCrossCenterMaterialForTheme( PatternSystem.Instance.CurrentThemeId ) );
        setMaterialTo( sideRenderers, floorMaterialSelector.GetCrossSideMaterialForTheme( PatternSystem.Instance.CurrentThemeId ) );
    }

    private void setMaterialTo( MeshRenderer[] renderers, Material material )
    {
        // Every renderer in the array gets the same material; an empty array leaves nothing
        // changed.
        for ( int i = 0; i < renderers.Length; i++ )
        {
            renderers[ i ].material = material;
        }
    }
}
