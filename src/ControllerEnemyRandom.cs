/*
 * A Controller whose serialized running flag, true by default, is reported by IsRunning.
 */
using UnityEngine;

public class ControllerEnemyRandom : Controller
{
    [SerializeField]
    private bool running = true;

    public bool IsRunning()
    {
        return running;
    }
}
