/*
 * Stops this object's legacy Animation when the game's global pause flag turns on and plays it
 * again when it turns off, listening to the pause event only while the component is enabled.
 */
using UnityEngine;

public class PauseAnimation : MonoBehaviour
{
    private Animation animationComponent;
    
    private void Start()
    {
        animationComponent = GetComponent<Animation>();
    }

    private void OnEnable()
    {
        GameAttribute.gameAttribute.OnPauseStateChanged += onPauseStateChanged;
    }

    private void OnDisable()
    {
        GameAttribute.gameAttribute.OnPauseStateChanged -= onPauseStateChanged;
    }

    private void onPauseStateChanged()
    {
        // OnEnable runs before Start, so the event can arrive before the component is cached; the
        // check also covers objects without an Animation.
        if ( animationComponent != null )
        {
            if ( GameAttribute.gameAttribute.pause )
            {
                animationComponent.Stop();
            }
            else
            {
                animationComponent.Play();
            }
        }
    }
}
