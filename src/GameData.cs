/*
 * Reads the sound setting from PlayerPrefs; a missing key counts as on.
 */
using UnityEngine;

public static class GameData
{
    public static bool LoadSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }
}
