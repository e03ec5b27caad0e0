/*
 * Keeps every save slot in one XML file in the persistent data folder. saves() reads and caches
 * the list, Save, Load and Delete work on that cached list, and write() rewrites the whole file
 * from it.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Every save slot, kept in one XML file in Application.persistentDataPath. The list is read
/// once for each folder.
/// </summary>
public class FileHandler
{
    public static readonly FileHandler Instance = new FileHandler();

    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(PlayerSaveData.SaveList));

    private PlayerSaveData.SaveList held;
    private string heldPath;

    private string filePath()
    {
        return Path.Combine(Application.persistentDataPath, "saves.xml");
    }

    private PlayerSaveData.SaveList saves()
    {
        string path = filePath();
        // The file is read only when the path differs from the cached one; with no file, held
        // stays null until Save creates a list.
        if (path != heldPath)
        {
            heldPath = path;
            held = null;
            if (File.Exists(path))
            {
                using (FileStream s = File.OpenRead(path))
                {
                    held = (PlayerSaveData.SaveList)serializer.Deserialize(s);
                }
            }
        }
        return held;
    }

    private void write()
    {
        // Writes to heldPath, which saves() sets, so each write follows a saves() call;
        // File.Create replaces what the file held.
        using (FileStream s = File.Create(heldPath))
        {
            serializer.Serialize(s, held);
        }
    }

    /// <summary>
    /// Replaces the slot with the same saveId, or adds one.
    /// </summary>
    public void Save(PlayerSaveData psd)
    {
        if (saves() == null)
        {
            held = new PlayerSaveData.SaveList();
        }
        // Matching by saveId keeps one slot per id, so saving the same id twice leaves a single
        // entry.
        int index = held.list.FindIndex(s => s.saveId == psd.saveId);
        if (index >= 0)
        {
            held.list[index] = psd;
        }
        else
        {
            held.list.Add(psd);
        }
        write();
        GameObject notification = GameObject.Find("SaveNotification");
        if (notification != null)
        {
            notification.GetComponent<SaveNotification>().showSaveNotification();
        }
    }

    /// <summary>
    /// Writes the cached list as it stands. Load and LoadAll hand out that same list and its slots,
    /// so changes made through them are stored. Does nothing when no list exists.
    /// </summary>
    public void Save()
    {
        if (saves() != null)
        {
            write();
        }
    }

    public PlayerSaveData Load(string saveId)
    {
        // Null both when there is no save file and when no slot has the id.
        return saves() == null ? null : held.list.Find(s => s.saveId == saveId);
    }

    public PlayerSaveData.SaveList LoadAll()
    {
        return saves();
    }

    public void Delete(string saveId)
    {
        if (saves() != null && held.list.RemoveAll(s => s.saveId == saveId) > 0)
        {
            write();
        }
    }

    public bool hasSaveId(string saveId)
    {
        return Load(saveId) != null;
    }
}
