/*
 * Drives fog colour and skybox textures from the current theme. When loading completes or the game
 * ends, the settings snap straight back to theme 0. During play, each tunnel entry compares the
 * current theme's settings with the applied ones, fading the fog and swapping the skybox where
 * they differ. The tunnel subscription is dropped when the player dies and restored after a
 * save-me, which also applies the current theme at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class SkySelectorByTheme : MonoBehaviour
{
    [SerializeField]
    private Material skyboxMaterial;

    [SerializeField]
    private SkySettings defaultSkySettings;

    [SerializeField]
    private SkySettings[] skySettingsByTheme;

    [SerializeField]
    private float fogColorChangeTimeInSeconds;

    private SkySettings currentSkySettings;

    private void Start()
    {
        PatternSystem.Instance.OnLoadingComplete += initSkySettings;
        GameController.Instance.OnPlayerUsedSaveMe += onPlayerUsedSaveMe;
        GameController.Instance.OnPlay += onPlay;
        GameController.Instance.OnGameFinished += initSkySettings;
    }

    private void onPlay()
    {
        // These handlers are added on each play, and resetEventSubscription removes both on death,
        // so they are not added twice when the next play or save-me calls this again.
        GameController.Instance.GetPlayerController().OnEnterTunnel += changeSkySettingsIfNeeded;
        GameController.Instance.GetPlayerController().OnPlayerDead += resetEventSubscription;
    }

    private void onPlayerUsedSaveMe()
    {
        onPlay();
        changeSkySettingsIfNeeded();
    }

	private void initSkySettings()
    {
        currentSkySettings = getSkySettingsForTheme( 0 );
        RenderSettings.fogColor = currentSkySettings.skyColor;
        changeSkyboxTexturesForTheme( currentSkySettings );
    }

    private void changeSkySettingsIfNeeded()
    {
        SkySettings skySettings = getSkySettingsForTheme( PatternSystem.Instance.CurrentThemeId );
        if ( skySettings.skyColor != currentSkySettings.skyColor )
        {
            StartCoroutine( changeFog( currentSkySettings.skyColor, skySettings.skyColor ) );
        }
        if ( skyboxMaterial.GetTexture( "_FrontTex" ) != skySettings.skyboxTexture )
        {
            changeSkyboxTexturesForTheme( skySettings );
        }

        // Stored even when nothing changed, so the next comparison and fade start from this
        // theme's colour.
        currentSkySettings = skySettings;
    }

    private IEnumerator changeFog( Color currentColor, Color newColor )
    {
        float timeUntillChangeIsCompleted = fogColorChangeTimeInSeconds;
        while ( timeUntillChangeIsCompleted > 0.0f )
        {
            timeUntillChangeIsCompleted -= Time.deltaTime;
            // With 2 seconds in total and 1.5 left, InverseLerp gives 0.75 and the blend is 0.25.
            // On the last frame the remaining time reaches zero or below, which clamps the blend
            // to exactly 1. A duration of zero or less skips the loop and leaves the fog
            // unchanged.
            float normalizedChangeTime = 1.0f - Mathf.InverseLerp( 0.0f, fogColorChangeTimeInSeconds, timeUntillChangeIsCompleted );

            RenderSettings.fogColor = Color.Lerp( currentColor, newColor, normalizedChangeTime );
            yield return null;
        }
    }

    private void resetEventSubscription()
    {
        GameController.Instance.GetPlayerController().OnEnterTunnel -= changeSkySettingsIfNeeded;
        GameController.Instance.GetPlayerController().OnPlayerDead -= resetEventSubscription;
    }

    private SkySettings getSkySettingsForTheme( int themeId )
    {
        // Ids outside the array fall back to the default: with three entries, an id of -1 or 3
        // returns defaultSkySettings.
        return themeId < 0 || themeId >= skySettingsByTheme.Length ? defaultSkySettings : skySettingsByTheme[ themeId ];
    }

    private void changeSkyboxTexturesForTheme( SkySettings skySettings )
    {
        skyboxMaterial.SetTexture( "_FrontTex", skySettings.skyboxTexture );
        skyboxMaterial.SetTexture( "_BackTex", skySettings.skyboxTexture );
        skyboxMaterial.SetTexture( "_LeftTex", skySettings.skyboxTexture );
        skyboxMaterial.SetTexture( "_RightTex", skySettings.skyboxTexture );
        skyboxMaterial.SetTexture( "_UpTex", skySettings.skyboxTexture );
        skyboxMaterial.SetTexture( "_DownTex", skySettings.skyboxTexture );
    }

    [Serializable]
    public class SkySettings
    {
        public Color skyColor;

        public Texture skyboxTexture;
    }
}
