/*
 * Exposes, through a static instance set in Awake, whether the serialized enemy Animation is
 * playing.
 */
using UnityEngine;

public class MainMenuSceneController : MonoBehaviour
{
    [SerializeField]
    private Animation enemyAnimation;

    private static MainMenuSceneController instance;

    public static MainMenuSceneController Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    public bool IsEnemyAnimation()
    {
        return enemyAnimation.isPlaying;
    }
}
