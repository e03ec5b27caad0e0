using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Every save slot, kept in one XML file in Application.persistentDataPath. The list is read
/// again whenever that folder or the file changes.
/// </summary>
public class FileHandler
{
    public static readonly FileHandler Instance = new FileHandler();

    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(PlayerSaveData.SaveList));

    private PlayerSaveData.SaveList held;
    private string heldPath;
    private DateTime heldStamp;

    private string filePath()
    {
        return Path.Combine(Application.persistentDataPath, "saves.xml");
    }

    private PlayerSaveData.SaveList saves()
    {
        string path = filePath();
        DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
        if (path != heldPath || stamp != heldStamp)
        {
            heldPath = path;
            heldStamp = stamp;
            held = null;
            if (stamp != DateTime.MinValue)
            {
                try
                {
                    using (FileStream s = File.OpenRead(path))
                    {
                        held = (PlayerSaveData.SaveList)serializer.Deserialize(s);
                    }
                }
                catch (InvalidOperationException e)
                {
                    Debug.Log("Could not read the saves: " + e.Message);
                }
            }
        }
        return held;
    }

    private void write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream s = File.Create(heldPath))
        {
            serializer.Serialize(s, held);
        }
        heldStamp = File.GetLastWriteTimeUtc(heldPath);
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

    public void Save()
    {
        if (saves() != null)
        {
            write();
        }
    }

    public PlayerSaveData Load(string saveId)
    {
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
