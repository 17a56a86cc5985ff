using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// Plays the effect's clip, loaded from Resources/Audio, at the position and volume.
    /// </summary>
    public void PlayEffect(AudioEffect effect, Vector3 position, float volume)
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/" + effect), position, volume);
    }
}
