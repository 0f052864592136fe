/*
 * Holds progress and settings in static fields that every script reads and changes directly. It
 * loads them from SaveFiles on Awake and copies them into SaveFiles.sf before each write on focus,
 * pause, quit and reset. The one persistent instance also levels the player up from XP and plays
 * the death sound on return to the menu. It also fills the currency and stats texts every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public AudioClip ZombieSFX;

    public static float Level;

    public static float TotalScore;

    public static float XP;

    public static float Currency;
    /// <summary>
    /// Recomputed in Update as Level * 10.
    /// </summary>
    public static float XPNeeded;

    public static float BestScore;

    public static float Lootboxes;

    public static float Attempts;

    public static float Score;

    /// <summary>
    /// Zero-based carousel index from 0 to 9; CharacterSelected is the one-based skin id from 1 to
    /// 10.
    /// </summary>
    public static float CharacterDisplayed;
    public static float CharacterSelected;

    public static bool Music = true;
    public static bool SFX = true;

    /// <summary>
    /// Cleared in Awake and raised by Player at the end of a run while it is below 3.
    /// </summary>
    public static int Counter;

    /// <summary>
    /// Owned skin ids. After Awake this is the same list object as SaveFiles.sf.UnlockedSkins,
    /// unless the save held none.
    /// </summary>
    public static List<float> UnlockedSkins = new List<float>();

    public static bool AdShown;
    public static bool OpenMenu;
    /// <summary>
    /// Set by Player when a run ends; Update plays the zombie sound once the main menu is active,
    /// then clears it.
    /// </summary>
    public static bool Groan;

    public static bool ShowAd;

    /// <summary>
    /// DontDestroyOnLoad keeps this object and its coroutines alive across scene loads. The statics
    /// are copied from the save after Load, and zero values from a fresh save are then replaced:
    /// Level 0 becomes 1, CharacterSelected 0 becomes 1, and an empty skin list gets skin 1.
    /// </summary>
    public void Awake()
    {

        DontDestroyOnLoad(this.gameObject);
        
        OpenMenu = false;

        SaveFiles.Load();

        Screen.SetResolution(1136, 640, true);
        Level = SaveFiles.sf.level;

        Score = 0;
        BestScore = SaveFiles.sf.bestscore;
        TotalScore = SaveFiles.sf.totalscore;
        Lootboxes = SaveFiles.sf.lootboxes;
        XP = SaveFiles.sf.totalxp;
        UnlockedSkins = SaveFiles.sf.UnlockedSkins;
        CharacterSelected = SaveFiles.sf.characterselected;
        Currency = SaveFiles.sf.currency;
        Attempts = SaveFiles.sf.attempts;
        Music = SaveFiles.sf.MuteMusic;
        SFX = SaveFiles.sf.MuteSFX;
        
        if(UnlockedSkins == null)
        {
            UnlockedSkins = new List<float>();
        }
        if(Level == 0)
        {
            Level = 1;
            SaveFiles.sf.level = 1;
        }
        if(CharacterSelected == 0)
        {
            CharacterSelected = 1;
        }
        if(UnlockedSkins.Count < 1)
        {
            UnlockedSkins.Add(1);
        }

        Counter = 0;
    }


    /// <summary>
    /// Copies every static into SaveFiles.sf and writes the file once per frame, since it yields
    /// null, until OnApplicationPause stops all coroutines.
    /// </summary>
    IEnumerator SaveTimer()
    {
        while (true)
        {
            SaveFiles.sf.level = Level;
            SaveFiles.sf.bestscore = BestScore;
            SaveFiles.sf.totalscore = TotalScore;
            SaveFiles.sf.totalxp = XP;
            SaveFiles.sf.lootboxes = Lootboxes;
            SaveFiles.sf.UnlockedSkins = UnlockedSkins;
            SaveFiles.sf.characterselected = CharacterSelected;
            SaveFiles.sf.MuteMusic = Music;
            SaveFiles.sf.MuteSFX = SFX;
            SaveFiles.sf.attempts = Attempts;
            SaveFiles.sf.currency = Currency;
            SaveFiles.Save();
            yield return null;
        }
    }


    /// <summary>
    /// Saves at once and starts the per-frame SaveTimer.
    /// </summary>
    void OnApplicationFocus()
    {
        SaveFiles.sf.level = Level;
        SaveFiles.sf.bestscore = BestScore;
        SaveFiles.sf.totalscore = TotalScore;
        SaveFiles.sf.totalxp = XP;
        SaveFiles.sf.lootboxes = Lootboxes;
        SaveFiles.sf.UnlockedSkins = UnlockedSkins;
        SaveFiles.sf.characterselected = CharacterSelected;
        SaveFiles.sf.MuteMusic = Music;
        SaveFiles.sf.MuteSFX = SFX;
        SaveFiles.sf.attempts = Attempts;
        SaveFiles.sf.currency = Currency;
        SaveFiles.Save();
        StartCoroutine("SaveTimer", 1f);

    }

    /// <summary>
    /// Saves, then stops SaveTimer along with every other coroutine on this object.
    /// </summary>
    void OnApplicationPause()
    {
        SaveFiles.sf.level = Level;
        SaveFiles.sf.bestscore = BestScore;
        SaveFiles.sf.totalscore = TotalScore;
        SaveFiles.sf.totalxp = XP;
        SaveFiles.sf.lootboxes = Lootboxes;
        SaveFiles.sf.UnlockedSkins = UnlockedSkins;
        SaveFiles.sf.characterselected = CharacterSelected;
        SaveFiles.sf.MuteMusic = Music;
        SaveFiles.sf.MuteSFX = SFX;
        SaveFiles.sf.attempts = Attempts;
        SaveFiles.sf.currency = Currency;
        SaveFiles.Save();
        StopAllCoroutines();
    }

    void OnApplicationQuit()
    {
        SaveFiles.sf.level = Level;
        SaveFiles.sf.bestscore = BestScore;
        SaveFiles.sf.totalscore = TotalScore;
        SaveFiles.sf.totalxp = XP;
        SaveFiles.sf.lootboxes = Lootboxes;
        SaveFiles.sf.UnlockedSkins = UnlockedSkins;
        SaveFiles.sf.characterselected = CharacterSelected;
        SaveFiles.sf.MuteMusic = Music;
        SaveFiles.sf.MuteSFX = SFX;
        SaveFiles.sf.attempts = Attempts;
        SaveFiles.sf.currency = Currency;
        SaveFiles.Save();
    }

    /// <summary>
    /// Zeroes progress, currency and unlocks, sets level and skin to 1, and saves. Music, SFX and
    /// Attempts keep their current values. The skin list is left empty for the caller to refill.
    /// </summary>
    public void ResetData()
    {
        SaveFiles.sf.level = Level = 1;
        SaveFiles.sf.bestscore = BestScore = 0;
        SaveFiles.sf.totalscore = TotalScore = 0;
        SaveFiles.sf.totalxp = XP = 0;
        SaveFiles.sf.lootboxes = Lootboxes = 0;
        UnlockedSkins.Clear();
        SaveFiles.sf.UnlockedSkins = UnlockedSkins;
        SaveFiles.sf.characterselected = CharacterSelected = 1;
        SaveFiles.sf.MuteMusic = Music;
        SaveFiles.sf.MuteSFX = SFX;
        SaveFiles.sf.attempts = Attempts;
        SaveFiles.sf.currency = Currency = 0;
        SaveFiles.Save();
    }

    public static void OpenBox()
    {
        Lootboxes--;
        // The int overload of Range excludes the upper bound, so ids 1..10, the ten skins, can be
        // rolled. A duplicate still spends the box.
        float RolledSkin = UnityEngine.Random.Range(1,11);
        if (UnlockedSkins.Contains(RolledSkin))
        {
            print("Duplicate Skin");
        }
        else
        {
            // Adds through SaveFiles.sf. Awake and every save give both fields the same list, so
            // the new id also shows up in UnlockedSkins.
            SaveFiles.sf.UnlockedSkins.Add(RolledSkin);
            print(RolledSkin + " added");
            print(UnlockedSkins);
        }
    }
    
    private void Update()
    {
        if(Groan && SFX)
        {
            if(SceneManager.GetActiveScene().name == "Main Menu")
            {
                Groan = false;
                GameObject.Find("Camera").GetComponent<AudioSource>().PlayOneShot(ZombieSFX, 0.5f);
            }
        }
        // On a save that has never been played, sound and music are switched on once, and
        // HasPlayed stops this from repeating.
        if (SaveFiles.sf.HasPlayed == false)
        {
            SFX = true;
            Music = true;
            SaveFiles.sf.HasPlayed = true;
        }
        // At most one level per frame. At Level 3 with 35 XP, 30 is needed, so Level becomes 4, a
        // box is granted and 5 XP carries over; the next frame then needs 40.
        XPNeeded = Level * 10;
        if(XP >= XPNeeded)
        {
            Level += 1;
            Lootboxes += 1;
            XP -= XPNeeded;
            if(XP < 0)
            {
                XP = 0;
            }
        }
        if(SceneManager.GetActiveScene().name == "Level")
        {
            AdShown = false;
        }
        // The scene name is checked first, so each text object is looked up only in the scene that
        // holds it.
        if (SceneManager.GetActiveScene().name == "Main Menu" && GameObject.Find("CurrText").GetComponent<TextMeshProUGUI>())
        {
            GameObject.Find("CurrText").GetComponent<TextMeshProUGUI>().text = "$" + Currency.ToString();
        }
        if (SceneManager.GetActiveScene().name == "Stats" && GameObject.Find("InfoText").GetComponent<TextMeshProUGUI>())
        {
            // Unlocks are shown out of 10, the number of skin ids OpenBox can roll.
            GameObject.Find("InfoText").GetComponent<TextMeshProUGUI>().text = "Best Distance: " + BestScore + "\nTotal Distance: " + TotalScore + "\nTotal Attempts: " + Attempts + "\nUnlocks: " + UnlockedSkins.Count +"/10";
        }
    }
}
