/*
 * Keeps every renderer on this object and its children on the current theme's floor material. It
 * applies the material on enable and again on each theme change while the component is enabled.
 */
using UnityEngine;

public class SetStartingFloorMaterial : MonoBehaviour
{
    [SerializeField]
    private FloorMaterialSelector floorMaterialSelector;

    private void OnEnable()
    {
        setFloorMaterial();
        PatternSystem.Instance.OnThemeChanged += setFloorMaterial;
    }

	private void OnDisable()
    {
        if ( PatternSystem.Instance != null )
        {
            PatternSystem.Instance.OnThemeChanged -= setFloorMaterial;
        }
    }

    private void setFloorMaterial()
    {
        Material material = floorMaterialSelector.GetMaterialForTheme( PatternSystem.Instance.CurrentThemeId );

        // Renderers are fetched on each call, so children added since the last theme change are
        // included.
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for ( int i = 0; i < renderers.Length; i++ )
        {
            renderers[i].material = material;
        }
    }
}
