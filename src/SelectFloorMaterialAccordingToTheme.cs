/*
 * On every enable, gives this object's renderer the floor material for the current theme.
 */
using UnityEngine;

public class SelectFloorMaterialAccordingToTheme : MonoBehaviour
{
    [SerializeField]
    private FloorMaterialSelector floorMaterialSelector;

    private void OnEnable()
    {
        GetComponent<Renderer>().material = floorMaterialSelector.GetMaterialForTheme( PatternSystem.Instance.CurrentThemeId );
    }
}
