/*
 * Stores one PlayerData object as JSON in the app's persistent data folder. Load must run before
 * Save or any use of sf, and GameManager.Awake calls it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public static class SaveFiles
{
    public static PlayerData sf;
    static string filename = Application.persistentDataPath + "/playersavefile.dat";

    public static void Save()
    {
        string json = JsonUtility.ToJson(sf);
        File.WriteAllText(filename, json);
    }

    public static void Load()
    {
        if (File.Exists(filename))
        {
            PlayerData data = null;
            try
            {
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(filename));
            }
            catch (ArgumentException)
            {
                data = null;
            }
            // A file whose JSON throws ArgumentException or parses to null falls back to a new
            // PlayerData, so sf is never null after Load.
            sf = data ?? new PlayerData();
        }
        else
        {
            sf = new PlayerData();
        }
    }
}

[Serializable]
public class PlayerData
{
    public float level;
    public float lootboxes;
    public float totalxp;
    public float currency;
    public float attempts;
    public float totaldistance;
    public float bestdistance;
    public float score;
    public float bestscore;
    public float totalscore;
    /// <summary>
    /// Saved skin ids; GameManager works on this list directly.
    /// </summary>
    public List<float> UnlockedSkins = new List<float>();
    public float characterselected;
    /// <summary>
    /// Set once by GameManager.Update, which switches sound and music on for a first run.
    /// </summary>
    public bool HasPlayed;
    //music options
    public bool MuteSFX;
    public bool MuteMusic;
}
