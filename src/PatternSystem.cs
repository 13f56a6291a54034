/*
 * Holds the current theme id behind a static instance set in Awake. It raises OnThemeChanged after
 * each ChangeTheme, so listeners read CurrentThemeId for the new theme.
 */
using System;
using System.Collections;
using UnityEngine;

public class PatternSystem : MonoBehaviour
{
    private int currentThemeId;

    private static PatternSystem instance;

    public static PatternSystem Instance { get { return instance; } }

    public int CurrentThemeId { get { return currentThemeId; } }

    public event Action OnLoadingComplete;

    public event Action OnThemeChanged;

    private void Awake()
    {
        instance = this;
    }

    // Loading completes one frame after Start, once every Start has subscribed.
    private IEnumerator Start()
    {
        yield return null;
        OnLoadingComplete?.Invoke();
    }

    public void ChangeTheme(int themeId)
    {
        // The id is stored before the event fires, so handlers read the new value.
        currentThemeId = themeId;
        OnThemeChanged?.Invoke();
    }
}
