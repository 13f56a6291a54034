/*
 * While the player runs, adds up time in FixedUpdate. Once the configured interval has passed and
 * enough active enemies are close enough, it plays the police stop advice if sound is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceStopSoundController : MonoBehaviour
{
    [SerializeField]
    private float minimunTimeBetweenStopSounds;

    [SerializeField]
    private int minimunNumberOfEnemiesForReproducingSound;

    [SerializeField]
    private float maximunDistanceToPlayer;

    private float timeSinceLastStopSound;

    private void Start()
    {
        timeSinceLastStopSound = 0.0f;
    }

    private void FixedUpdate()
    {
        if ( GameController.Instance != null && GameController.Instance.PlayerIsRunning() )
        {
            timeSinceLastStopSound += Time.deltaTime;
            if ( timeSinceLastStopSound >= minimunTimeBetweenStopSounds && areMoreThanMinimunNumberOfEnemies() )
            {
                if ( GameData.LoadSound() )
                {
                  SoundManager.Instance.Play("PoliceStopAdvice");   
                }
                // The timer resets even when sound is off. If too few enemies are near, the timer
                // keeps growing, so the advice plays as soon as enough of them arrive.
                timeSinceLastStopSound = 0.0f;
            }
        }
    }

    private bool areMoreThanMinimunNumberOfEnemies()
    {
        int count = 0;

        List<Controller> enemies = GameController.Instance.GetActiveEnemies();
        for ( int i = 0; i < enemies.Count; i++ )
        {
            // Only the z gap is checked, so an enemy behind the player gives a negative difference
            // and always counts. For example, an enemy at z 95 with the player at z 100 gives -5.
            if ( enemies[i].transform.position.z - GameController.Instance.GetPlayerController().transform.position.z <= maximunDistanceToPlayer )
            {
                count++;
            }
        }

        return count >= minimunNumberOfEnemiesForReproducingSound;
    }
}
