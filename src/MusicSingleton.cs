using UnityEngine;

/// <summary>
/// One object kept across scenes with two audio sources: the looping music and the sounds. The
/// static calls do nothing while no instance exists.
/// </summary>
public class MusicSingleton : MonoBehaviour
{
    private static MusicSingleton instance;
    private AudioSource music;
    private AudioSource sound;
    private string track;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
        applyMute();
    }

    /// <summary>
    /// Loops the named track from Music/; the track already playing is not restarted.
    /// </summary>
    public static void playAudio(string name)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.track != name)
        {
            instance.track = name;
            instance.music.clip = Resources.Load<AudioClip>("Music/" + name);
            instance.music.Play();
        }
        applyMute();
    }

    public static void playSoundOnce(string name)
    {
        if (instance == null || GameManager.muteSound)
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
        if (clip != null)
        {
            instance.sound.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Applies GameManager's mute flags and volumes now.
    /// </summary>
    public static void applyMute()
    {
        if (instance == null)
        {
            return;
        }
        instance.music.mute = GameManager.muteMusic;
        instance.music.volume = GameManager.musicVolume;
        instance.sound.mute = GameManager.muteSound;
        instance.sound.volume = GameManager.sfxVolume;
    }
}
