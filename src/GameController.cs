/*
 * Starts, revives and finishes the game by setting GameAttribute's playing flag and then raising
 * the matching event. It exposes itself through a static instance set in Awake. Playing state
 * lives on GameAttribute.gameAttribute, so that object must have woken before any of these calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private Controller playerController;

    private static GameController instance;

    public static GameController Instance { get { return instance; } }

    public event Action OnPlay;

    public event Action OnPlayerUsedSaveMe;

    public event Action OnGameFinished;

    private void Awake()
    {
        instance = this;
    }

    public Controller GetPlayerController()
    {
        return playerController;
    }

    public bool IsPlaying()
    {
        return GameAttribute.gameAttribute.isPlaying;
    }

    public bool PlayerIsRunning()
    {
        return IsPlaying() && !GameAttribute.gameAttribute.pause;
    }

    public List<Controller> GetActiveEnemies()
    {
        // FindObjectsOfType returns every active Controller, subclasses included. Removing the
        // player leaves the enemies, which are two in the example scene. Remove drops only the
        // first match.
        List<Controller> enemies = new List<Controller>(FindObjectsOfType<Controller>());
        enemies.Remove(playerController);
        return enemies;
    }

    public void Play()
    {
        GameAttribute.gameAttribute.isPlaying = true;
        OnPlay?.Invoke();
    }

    public void SaveMe()
    {
        GameAttribute.gameAttribute.isPlaying = true;
        OnPlayerUsedSaveMe?.Invoke();
    }

    public void FinishGame()
    {
        GameAttribute.gameAttribute.isPlaying = false;
        OnGameFinished?.Invoke();
    }
}
