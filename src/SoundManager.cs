/*
 * Plays sounds by name through a static instance. Play starts every serialized AudioSource whose
 * object name matches, so duplicate names all play and an unknown name plays nothing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] sounds;

    private static SoundManager instance;

    public static SoundManager Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    public void Play(string soundName)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == soundName)
                sounds[i].Play();
        }
    }
}
