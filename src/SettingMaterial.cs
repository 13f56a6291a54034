/*
 * Holds public distance and offset values and a serialized night flag, reachable through a static
 * instance set in Awake.
 */
using UnityEngine;

public class SettingMaterial : MonoBehaviour
{
    public static SettingMaterial instance;

    public float distance;

    public Vector4 offset;

    [SerializeField]
    private bool night;

    private void Awake()
    {
        instance = this;
    }

    public bool IsNight()
    {
        return night;
    }
}
