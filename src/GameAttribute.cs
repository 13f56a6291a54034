/*
 * Holds game-wide pause and playing flags on a static instance set in Awake. SetPause also stops
 * or restores scaled time and then notifies listeners.
 */
using System;
using UnityEngine;

public class GameAttribute : MonoBehaviour
{
    public static GameAttribute gameAttribute;

    public bool pause;

    public bool isPlaying;

    public event Action OnPauseStateChanged;

    private void Awake()
    {
        gameAttribute = this;
    }

    public void SetPause(bool pause)
    {
        this.pause = pause;
        Time.timeScale = pause ? 0 : 1;
        OnPauseStateChanged?.Invoke();
    }
}
