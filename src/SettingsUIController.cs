using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel (title and gameplay). The set methods change GameManager's option, apply it
/// and show it; the toggles also store it in PlayerPrefs under the keys GameManager.getPrefs reads.
/// </summary>
public class SettingsUIController : MonoBehaviour
{
    public void toggleSound()
    {
        setSound(!GameManager.muteSound);
        store("MUTE_SOUND", GameManager.muteSound);
        MusicSingleton.playSoundOnce("button");
    }

    public void toggleMusic()
    {
        setMusic(!GameManager.muteMusic);
        store("MUTE_MUSIC", GameManager.muteMusic);
        MusicSingleton.playSoundOnce("button");
    }

    public void toggleAutoPickup()
    {
        setAutoPickup(!GameManager.autoPickUp);
        store("AUTO_PICKUP", GameManager.autoPickUp);
        MusicSingleton.playSoundOnce("button");
    }

    public void toggleMovementMode()
    {
        setMovementMode(!GameManager.movementModeTap);
        store("MOVEMENT_MODE", GameManager.movementModeTap);
        MusicSingleton.playSoundOnce("button");
    }

    public void setSound(bool mute)
    {
        GameManager.muteSound = mute;
        MusicSingleton.applyMute();
        show("Sound", "Sound: " + (mute ? "Off" : "On"));
    }

    public void setMusic(bool mute)
    {
        GameManager.muteMusic = mute;
        MusicSingleton.applyMute();
        show("Music", "Music: " + (mute ? "Off" : "On"));
    }

    public void setAutoPickup(bool on)
    {
        GameManager.autoPickUp = on;
        show("AutoPickup", "Auto Pickup: " + (on ? "On" : "Off"));
    }

    public void setMovementMode(bool tap)
    {
        GameManager.movementModeTap = tap;
        show("MovementMode", "Movement: " + (tap ? "Tap" : "Swipe"));
    }

    /// <summary>
    /// Reads every option from PlayerPrefs again (the title loads only the two mutes) and shows it.
    /// </summary>
    public void update()
    {
        setSound(PlayerPrefs.GetInt("MUTE_SOUND") != 0);
        setMusic(PlayerPrefs.GetInt("MUTE_MUSIC") != 0);
        setAutoPickup(PlayerPrefs.GetInt("AUTO_PICKUP") == 1);
        setMovementMode(PlayerPrefs.GetInt("MOVEMENT_MODE") == 1);
    }

    /// <summary>
    /// Hides the panel; in gameplay the canvas then works out again whether a menu still holds the
    /// player.
    /// </summary>
    public void close()
    {
        MusicSingleton.playSoundOnce("button");
        gameObject.SetActive(false);
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null && canvas.GetComponent<UICanvasController>() != null)
        {
            canvas.GetComponent<UICanvasController>().playerMovementLockedByMenu();
        }
    }

    private void store(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void show(string button, string label)
    {
        Transform t = transform.Find(button + "/Text");
        if (t != null)
        {
            t.GetComponent<Text>().text = label;
        }
    }
}
