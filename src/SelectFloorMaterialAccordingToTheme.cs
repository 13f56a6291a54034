using UnityEngine;

public class SelectFloorMaterialAccordingToTheme : MonoBehaviour
{
    private void OnEnable()
    {
    }
}
