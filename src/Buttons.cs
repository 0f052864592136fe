/*
 * Handles taps on menu and gameplay objects and redraws their sprites, labels and transparency
 * from GameManager's static state. OnMouseUp dispatches on the object's name and on the inspector
 * flags, and several branches can fire for one tap. FixedUpdate then copies the shared statics
 * (CharacterDisplayed, CharacterSelected, UnlockedSkins, Music, SFX) back into the UI on each
 * physics step. The skin carousel uses a zero-based CharacterDisplayed of 0 to 9 against skin ids
 * 1 to 10, so every comparison adds one.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    /// <summary>
    /// Each flag is set in the inspector and selects an action in OnMouseUp; one object can carry
    /// more than one.
    /// </summary>
    public bool PlayButton;
    public bool BackButton;
    public bool InfoButton;
    public bool MoreGamesButton;
    public bool FacebookButton;
    public bool TwitterButton;
    public bool LootButton;
    public bool LootButtonClose;
    public bool OpenButton;
    public bool PolicyButton;
    public bool SettingsButton;
    public bool DeleteButton;
    public bool MusicButton;
    public bool SFXButton;
    /// <summary>
    /// Marks a skin tile whose object name is its numeric skin id; OnMouseUp and FixedUpdate both
    /// parse that name.
    /// </summary>
    public bool Char;
    /// <summary>
    /// Panel that LootButton shows and LootButtonClose hides.
    /// </summary>
    public GameObject OpenMenus;
    public AudioClip Tap, Purchase;

    /// <summary>
    /// Awake and Start both point the carousel at the equipped skin, so CharacterSelected 4 opens
    /// on index 3.
    /// </summary>
    private void Start()
    {
        GameManager.CharacterDisplayed = GameManager.CharacterSelected - 1;
    }
    private void Awake()
    {
        GameManager.CharacterDisplayed = GameManager.CharacterSelected - 1;
    }

    private void OnMouseUp()
    {
        // The buy button plays its own purchase or tap sound further down, so the generic tap is
        // skipped for it.
        if (GameManager.SFX == true && this.gameObject.name != "BuyButton")
        {
            GameObject.Find("Camera").GetComponent<AudioSource>().PlayOneShot(Tap, 0.2f);
        }
        // && binds tighter than ||, so this fires for the Top object or for a zombie in the top
        // lane. The exact y comparison holds because Mechanics places zombies with the same 1.325
        // literal. The player moves up one 1.25 lane only while below y 1.
        if (this.gameObject.name =="Top" || this.gameObject.name.Contains("Zombie") && this.gameObject.transform.position.y == 1.325f)
        {
            if (GameObject.Find("Player").transform.position.y < 1)
            {
                GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y + 1.25f, 10);
            }
        }
        // Same pattern for the bottom lane at y -1.175; the player drops a lane only while above
        // -1.
        if (this.gameObject.name == "Bottom" || this.gameObject.name.Contains("Zombie") && this.gameObject.transform.position.y == -1.175f)
        {
            if (GameObject.Find("Player").transform.position.y > -1)
            {
                GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y - 1.25f, 10);
            }
        }
        // Middle lane at y 0.075. A player below 0 is in the bottom lane and steps up. One above 1
        // is in the top lane and steps down. One already in the middle stays put.
        if (this.gameObject.name == "Mid" || this.gameObject.name.Contains("Zombie") && this.gameObject.transform.position.y == 0.075f)
        {
            if (GameObject.Find("Player").transform.position.y < 0)
            {
                GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y + 1.25f, 10);
            }
            else if (GameObject.Find("Player").transform.position.y > 1)
            {
                GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, GameObject.Find("Player").transform.position.y - 1.25f, 10);
            }
        }
        // Acts on skin id CharacterDisplayed + 1. An unowned skin costs 50 and is bought but not
        // equipped. An owned skin that isn't equipped becomes selected. An owned, equipped skin,
        // or an unowned one with under 50 currency, does nothing.
        if (this.gameObject.name == "BuyButton")
        {
            if (!GameManager.UnlockedSkins.Contains(GameManager.CharacterDisplayed + 1) && GameManager.Currency >= 50)
            {
                GameObject.Find("Camera").GetComponent<AudioSource>().PlayOneShot(Purchase, 0.2f);
                GameManager.Currency -= 50;
                GameManager.UnlockedSkins.Add(GameManager.CharacterDisplayed + 1);
            }
            else if(GameManager.UnlockedSkins.Contains(GameManager.CharacterDisplayed + 1) && GameManager.CharacterSelected != GameManager.CharacterDisplayed + 1)
            {
                GameObject.Find("Camera").GetComponent<AudioSource>().PlayOneShot(Tap, 0.2f);
                GameManager.CharacterSelected = GameManager.CharacterDisplayed + 1;
            }
        }
        // Left and Right step through indices 0 to 9 and wrap: Left at 0 goes to 9, and Right at 9
        // goes to 0.
        if (this.gameObject.name == "Left")
        {
            if (GameManager.CharacterDisplayed > 0)
            {
                GameManager.CharacterDisplayed--;
            }
            else if (GameManager.CharacterDisplayed <= 0)
            {
                GameManager.CharacterDisplayed = 9;
            }
        }
        if (this.gameObject.name == "Right")
        {
            if (GameManager.CharacterDisplayed < 9)
            {
                GameManager.CharacterDisplayed++;
            }
            else if (GameManager.CharacterDisplayed >= 9)
            {
                GameManager.CharacterDisplayed = 0;
            }
        }
        if (PlayButton)
        {
            SceneManager.LoadScene("Level");
        }
        // Reset restores skin 1 and reloads the menu. Because GameManager persists, its Awake does
        // not run again on the reload, so skin 1 is owned again here as on a fresh save.
        if (DeleteButton)
        {
            GameManager.CharacterSelected = 1;
            GameObject.Find("GameManager").GetComponent<GameManager>().ResetData();
            // ResetData empties GameManager.UnlockedSkins and points SaveFiles.sf at that same
            // list, so this clear and refill act on the list the game reads.
            SaveFiles.sf.UnlockedSkins.Clear();
            SaveFiles.sf.UnlockedSkins.Add(1);
            SceneManager.LoadScene("Main Menu");
        }
        // Music and SFX flip on each tap; FixedUpdate swaps the icon to match, and GameManager
        // saves both flags.
        if (MusicButton)
        {
            if (GameManager.Music == false)
            {
                GameManager.Music = true;
            }
            else if (GameManager.Music == true)
            {
                GameManager.Music = false;
            }
        }
        if (SFXButton)
        {
            if (GameManager.SFX == false)
            {
                GameManager.SFX = true;
                print("sfx on");
            }
            else if (GameManager.SFX == true)
            {
                GameManager.SFX = false;
                print("sfx off");
            }
        }
        if(Char)
        {
            // The tile's name must parse as a number, or float.Parse throws. Skin 1 can be
            // selected even when it is missing from UnlockedSkins.
            float SkinId = float.Parse(this.gameObject.name);
            if (GameManager.UnlockedSkins.Contains(SkinId) || SkinId == 1)
            {
                GameManager.CharacterSelected = SkinId;
            }
        }
        // Needs at least one box; GameManager.OpenBox spends it and rolls a skin.
        if (OpenButton && GameManager.Lootboxes > 0)
        {
            GameManager.OpenBox();
        }
        if(BackButton)
        {
            SceneManager.LoadScene("Main Menu");
        }
        if(InfoButton)
        {
            SceneManager.LoadScene("Stats");
        }
        if(SettingsButton)
        {
            SceneManager.LoadScene("Settings");
        }
        if(LootButton)
        {
            // OpenMenu records that the loot panel is open; the close button clears it.
            GameManager.OpenMenu = true;
            OpenMenus.SetActive(true);
        }
        if(LootButtonClose)
        {
            GameManager.OpenMenu = false;
            OpenMenus.SetActive(false);
        }
        if(MoreGamesButton)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
        }
        if(PolicyButton)
        {
            Application.OpenURL("https://studio.example/Zombie_Belts_Privacy_Policy.html");
        }
        if(FacebookButton)
        {
            Application.OpenURL("https://www.facebook.com/ExampleStudio/");
        }
        if(TwitterButton)
        {
            Application.OpenURL("https://discord.gg/EXAMPLE");
        }
    }

    /// <summary>
    /// Runs on every physics step and rebuilds each element's look from the statics, so the taps
    /// above only change state and the visuals follow within a step. Resources.LoadAll reloads the
    /// sprite arrays on each call.
    /// </summary>
    public void FixedUpdate()
    {
        if (this.gameObject.name == "BuyButton")
        {
            // The label reads EQUIPPED for the owned, selected skin, EQUIP for any other owned
            // skin, and BUY for a skin not owned.
            if (GameManager.UnlockedSkins.Contains(GameManager.CharacterDisplayed + 1) && GameManager.CharacterSelected == GameManager.CharacterDisplayed + 1)
            {
                this.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "EQUIPPED";
            }
            else if (GameManager.UnlockedSkins.Contains(GameManager.CharacterDisplayed + 1) && GameManager.CharacterSelected != GameManager.CharacterDisplayed + 1)
            {
                this.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "EQUIP";
            }
            else
            {
                this.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "BUY";
            }
        }
        if (this.gameObject.name == "PlayerDisplay")
        {
            Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/ZombieBeltsSurvivors");
            // The sprite is indexed by the zero-based CharacterDisplayed, cast from float.
            this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[(int)GameManager.CharacterDisplayed];
            // The equipped skin is drawn at alpha 0.8 and any other at full alpha. The checks skip
            // reassigning a colour that already matches.
            if (GameManager.UnlockedSkins.Contains(GameManager.CharacterDisplayed +1) && GameManager.CharacterSelected == GameManager.CharacterDisplayed + 1)
            {              
                if(this.gameObject.GetComponent<Image>().color.a != 0.8f)
                {
                    this.gameObject.GetComponent<Image>().color = new Color(this.gameObject.GetComponent<Image>().color.r, this.gameObject.GetComponent<Image>().color.g, this.gameObject.GetComponent<Image>().color.b, 0.8f);
                }
            }
            else
            {
                if (this.gameObject.GetComponent<Image>().color.a == 0.8f)
                {
                    this.gameObject.GetComponent<Image>().color = new Color(this.gameObject.GetComponent<Image>().color.r, this.gameObject.GetComponent<Image>().color.g, this.gameObject.GetComponent<Image>().color.b, 1);
                }
            }
        }
        // Sprite 1 of Sprites/UI is used while off and sprite 2 while on; the SFX button uses the
        // same pair.
        if (MusicButton)
        {
            if (!GameManager.Music)
            {
                Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/UI");
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[1];
            }
            else if (GameManager.Music)
            {
                Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/UI");
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[2];
            }
        }
        if (SFXButton)
        {
            if (!GameManager.SFX)
            {
                Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/UI");
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[1];
            }
            else if (GameManager.SFX)
            {
                Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/UI");
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[2];
            }
        }
        if (this.gameObject.name == "SpacemanBig")
        {
            Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/Players");
            // Indexed by the one-based CharacterSelected, unlike the carousel's zero-based
            // display.
            this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[(int)GameManager.CharacterSelected];
        }
        if(Char)
        {
            float SkinId = float.Parse(this.gameObject.name);
            Sprite[] SpritesLoaded = Resources.LoadAll<Sprite>("Sprites/Players");
            Image TileImage = this.gameObject.GetComponent<Image>();
            // Alpha 0.5 marks the selected tile. A tile still at 0.5 after the selection moves is
            // restored to full alpha first. Then the tile whose name equals
            // CharacterSelected.ToString() is dimmed: a float 3 prints as "3", which matches a
            // tile named 3.
            if (TileImage.color.a == 0.5f && GameManager.CharacterSelected.ToString() != this.gameObject.name)
            {
                TileImage.color = new Color(TileImage.color.r, TileImage.color.g, TileImage.color.b, 1);
            }
            if (GameManager.UnlockedSkins.Contains(SkinId))
            {
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[(int)SkinId];
            }
            // Locked tiles other than skin 1 show sprite 22. If skin 1 is absent from the list, it
            // keeps the sprite it already has.
            if(!GameManager.UnlockedSkins.Contains(SkinId) && SkinId != 1)
            {
                this.gameObject.GetComponent<Image>().sprite = SpritesLoaded[22];
            }
            if(GameManager.CharacterSelected.ToString() == this.gameObject.name)
            {
                if (TileImage.color.a != 0.5f)
                {
                    TileImage.color = new Color(TileImage.color.r, TileImage.color.g, TileImage.color.b, 0.5f);
                }
            }
        }
    }
}
