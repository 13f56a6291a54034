/*
 * Freezes this object's Animator during pause by setting its speed to 0, and sets it back to 1 on
 * unpause, when play starts and when the game finishes; it subscribes to these events only while
 * enabled.
 */
using UnityEngine;

public class PauseAnimator : MonoBehaviour
{
    private Animator animator;
    
    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so resetAnimatorSpeed fetches the Animator itself while the
        // cached field is still null.
        resetAnimatorSpeed();
        GameAttribute.gameAttribute.OnPauseStateChanged += onPauseStateChanged;
        GameController.Instance.OnGameFinished += resetAnimatorSpeed;
        GameController.Instance.OnPlay += resetAnimatorSpeed;
    }

    private void OnDisable()
    {
        GameAttribute.gameAttribute.OnPauseStateChanged -= onPauseStateChanged;
        GameController.Instance.OnGameFinished -= resetAnimatorSpeed;
        GameController.Instance.OnPlay -= resetAnimatorSpeed;
    }

    private void onPauseStateChanged()
    {
        animator.speed = GameAttribute.gameAttribute.pause ? 0 : 1;
    }

    private void resetAnimatorSpeed()
    {
        if ( animator == null )
        {
            animator = GetComponent<Animator>();
        }
        animator.speed = 1.0f;
    }
}
