using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music, loaded by name from the resources.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    public enum BackgroundMusic
    {
        HUB
    }

    /// <summary>
    /// Name of the last effect played and of the music playing.
    /// </summary>
    public string lastFx;
    public string currentMusic;

    private AudioSource _source;

    public static SoundManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        _source = GetComponent<AudioSource>();
    }

    public void PlayFx(string name)
    {
        lastFx = name;
        _source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }

    public void PlayMusic(BackgroundMusic music)
    {
        currentMusic = music.ToString();
        _source.clip = Resources.Load<AudioClip>("Music/" + currentMusic);
        _source.Play();
    }
}
