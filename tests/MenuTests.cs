/*
 * Drives the menu scenes through the stub host by launching from a given save text, tapping named
 * objects and stepping frames. It then checks GameManager's static fields, the text and sprites on
 * screen, the save file and the printed sound and url lines. Each test begins with a fresh launch
 * through GameTest's Start or Menu, which deletes the save file and then writes the given JSON, if
 * any. A Host.Frame is 0.02 seconds, so Host.Wait(0.04f) is two frames and Menu's 1.1 seconds is
 * 55.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashFadesInHoldsFadesOutThenLoadsTheMenu()
    {
        Start();
        UnityEngine.UI.Image splash = Image("Splash");
        List<double> alphas = new List<double>();
        // The cap of 100 frames ends the loop if the scene never changes, so a stuck splash fails
        // the last assertion instead of hanging.
        while (Scene == Game.Splash && alphas.Count < 100)
        {
            Host.Frame();
            alphas.Add(Math.Round(splash.color.a, 2));
        }
        // The first 20 alphas rise by 0.05 from 0 to 0.95, a 0.4 second fade at 0.02 seconds a
        // frame. The last 10, read up to and including the frame that loads the menu, fall by 0.1
        // from 0.9 to 0.
        Assert.Equal(Enumerable.Range(0, 20).Select(s => s / 20.0), alphas.Take(20));
        Assert.Equal(Enumerable.Range(0, 10).Select(s => (9 - s) / 10.0), alphas.TakeLast(10));
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void LoadsTheSavedProgress()
    {
        Menu("{\"level\":3,\"currency\":120,\"UnlockedSkins\":[1,4],\"characterselected\":4,\"HasPlayed\":true,\"MuteSFX\":false,\"MuteMusic\":true}");
        Assert.Equal(new float[] { 3, 120, 4 }, new[] { GameManager.Level, GameManager.Currency, GameManager.CharacterSelected });
        Assert.Equal(new List<float> { 1, 4 }, GameManager.UnlockedSkins);
        Assert.False(GameManager.SFX);
        Assert.True(GameManager.Music);
    }

    [Fact]
    public void FreshOrDamagedSaveStartsAtLevelOneWithSkinOneAndSoundOn()
    {
        // Null leaves no save file at all, and the second text is cut off mid-object, which
        // System.Text.Json rejects and the stub's FromJson rethrows as ArgumentException; both
        // must give the defaults.
        foreach (string save in new[] { null, "{\"level\":3," })
        {
            Menu(save);
            Assert.Equal(new float[] { 1, 1 }, new[] { GameManager.Level, GameManager.CharacterSelected });
            Assert.Equal(new List<float> { 1 }, GameManager.UnlockedSkins);
            Assert.True(GameManager.Music && GameManager.SFX);
        }
    }

    [Fact]
    public void ProgressIsSavedWhileFocusedAndReadBackAtTheNextLaunch()
    {
        Menu();
        GameManager.Currency = 70;
        // One frame while focused is enough for the file to hold the new currency.
        Host.Frame();
        Assert.Contains("\"currency\":70", File.ReadAllText(SaveFile));
        Host.Pause();
        GameManager.Currency = 80;
        // After Pause a frame no longer writes, so the file keeps 70, while Focus writes 80 at
        // once, with no frame between.
        Host.Frame();
        Assert.Contains("\"currency\":70", File.ReadAllText(SaveFile));
        Host.Focus();
        Assert.Contains("\"currency\":80", File.ReadAllText(SaveFile));
        GameManager.Currency = 90;
        // 90 is set with no frame before Quit, so it reaches the next launch only through what
        // quitting writes.
        Host.Quit();
        Menu(File.ReadAllText(SaveFile));
        Assert.Equal(90, GameManager.Currency);
    }

    [Fact]
    public void MenuShowsTheMoney()
    {
        Menu("{\"currency\":120}");
        Assert.Equal("$120", Text("CurrText"));
    }

    [Fact]
    public void CarouselStepsOverTenSkinsAndWraps()
    {
        Menu();
        Tap("Left");
        Host.Frame();
        Assert.Equal(9, GameManager.CharacterDisplayed);
        Assert.Equal("ZombieBeltsSurvivors_9", Image("PlayerDisplay").sprite.name);
        Assert.Equal(1, Image("PlayerDisplay").color.a);
        Tap("Right");
        Host.Frame();
        Assert.Equal("ZombieBeltsSurvivors_0", Image("PlayerDisplay").sprite.name);
        Assert.Equal(0.8f, Image("PlayerDisplay").color.a);
        Tap("Right");
        // CharacterDisplayed is read right after the tap, with no frame between, while sprite and
        // alpha are always read after a frame.
        Assert.Equal(1, GameManager.CharacterDisplayed);
    }

    [Fact]
    public void BuyButtonBuysThenEquipsAndRefusesUnderFifty()
    {
        Menu("{\"currency\":99}");
        // The second skin costs 50 (99 to 49), so the later buy of the third skin can't be paid,
        // and money, owned skins and the BUY label stay as they were.
        Tap("Right");
        Tap("BuyButton");
        Host.Frame();
        Assert.Equal(49, GameManager.Currency);
        Assert.Equal("EQUIP", Text("BuyButton"));
        Tap("BuyButton");
        Host.Frame();
        Assert.Equal(2, GameManager.CharacterSelected);
        Assert.Equal("EQUIPPED", Text("BuyButton"));
        Tap("Right");
        Tap("BuyButton");
        Host.Frame();
        Assert.Equal(49, GameManager.Currency);
        Assert.Equal(new List<float> { 1, 2 }, GameManager.UnlockedSkins);
        Assert.Equal("BUY", Text("BuyButton"));
        // Five taps give four sounds, with a single Purchase for the one buy that went through.
        Assert.Equal(new[] { "Tap", "Purchase", "Tap", "Tap" }, Sounds());
    }

    [Fact]
    public void LootMenuOpensAndCloses()
    {
        Menu();
        Tap("LootButton");
        Assert.True(GameManager.OpenMenu);
        // OpenButton is a child of LootMenu, and Find skips objects whose parent is inactive, so
        // finding it shows that the menu is open.
        Assert.NotNull(GameObject.Find("OpenButton"));
        Tap("LootButtonClose");
        Assert.False(GameManager.OpenMenu);
        Assert.Null(GameObject.Find("OpenButton"));
    }

    [Fact]
    public void OpeningABoxSpendsItAndOwnsTheRollOrReportsADuplicate()
    {
        Menu();
        GameManager.UnlockedSkins.Clear();
        GameManager.Lootboxes = 1;
        Tap("LootButton");
        Tap("OpenButton");
        Assert.Equal(0, GameManager.Lootboxes);
        // With no skins owned, the one box must add exactly one skin, numbered 1 to 10.
        Assert.InRange(Assert.Single(GameManager.UnlockedSkins), 1, 10);
        GameManager.UnlockedSkins.AddRange(Enumerable.Range(1, 10).Select(s => (float)s).Except(GameManager.UnlockedSkins).ToList());
        // Only the ten skins exist, so with all of them owned every box is a duplicate.
        GameManager.Lootboxes = 20;
        // 21 taps for 20 boxes: the last one finds none, and the count must stay at 0 rather than
        // go below it.
        for (int i = 0; i < 21; i++)
        {
            Tap("OpenButton");
        }
        Assert.Equal(0, GameManager.Lootboxes);
        Assert.Equal(10, GameManager.UnlockedSkins.Count);
        // Each of the 20 boxes prints one duplicate line and adds no skin.
        Assert.Equal(20, Output.ToString().Split('\n').Count(l => l == "Duplicate Skin"));
    }

    [Fact]
    public void TilesSelectOwnedSkinsAndSkinOne()
    {
        Menu();
        Tap("LootButton");
        Host.Frame();
        // Skin 3 is not owned yet, so its tile shows Players_22 and tapping it leaves skin 1
        // selected.
        Assert.Equal("Players_22", Image("3").sprite.name);
        Tap("3");
        Assert.Equal(1, GameManager.CharacterSelected);
        GameManager.UnlockedSkins.Add(3);
        Tap("3");
        Host.Frame();
        Assert.Equal(3, GameManager.CharacterSelected);
        // The selected tile is drawn at half alpha, and skin 1's tile returns to full alpha.
        Assert.Equal(("Players_3", 0.5f), (Image("3").sprite.name, Image("3").color.a));
        Assert.Equal(("Players_1", 1f), (Image("1").sprite.name, Image("1").color.a));
        Assert.Equal("Players_3", Image("SpacemanBig").sprite.name);
        GameManager.UnlockedSkins.Clear();
        // Skin 1 can be selected even with the owned list empty.
        Tap("1");
        Assert.Equal(1, GameManager.CharacterSelected);
    }

    [Fact]
    public void EnoughXPGivesOneLevelAndOneBox()
    {
        Menu("{\"level\":3,\"totalxp\":35}");
        // 35 XP at level 3 gives level 4 with 5 XP left, so 30 went to the level, and one box is
        // added.
        Assert.Equal(new float[] { 4, 5, 1 }, new[] { GameManager.Level, GameManager.XP, GameManager.Lootboxes });
    }

    [Fact]
    public void StatsShowProgressAndBackReturnsToTheMenu()
    {
        Menu("{\"bestscore\":12,\"totalscore\":30,\"attempts\":4,\"UnlockedSkins\":[1,2]}");
        Tap("InfoButton");
        // Two frames: the first ends by loading Stats, and the second runs the new scene's Start
        // and Update before the text is read.
        Host.Wait(0.04f);
        // Unlocks counts the two owned skins out of ten.
        Assert.Equal("Best Distance: 12\nTotal Distance: 30\nTotal Attempts: 4\nUnlocks: 2/10", Text("InfoText"));
        Tap("BackButton");
        Host.Frame();
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void SettingsToggleSoundAndSfxOffSilencesTaps()
    {
        Menu();
        Tap("SettingsButton");
        Host.Wait(0.04f);
        // UI_2 is the sprite both buttons show while their sound is on, and UI_1 the one they show
        // once it is off.
        Assert.Equal(("UI_2", "UI_2"), (Image("MusicButton").sprite.name, Image("SFXButton").sprite.name));
        Tap("MusicButton");
        Tap("SFXButton");
        Host.Frame();
        Assert.False(GameManager.Music || GameManager.SFX);
        Assert.Equal(("UI_1", "UI_1"), (Image("MusicButton").sprite.name, Image("SFXButton").sprite.name));
        Assert.Contains("sfx off", Output.ToString());
        Tap("BackButton");
        // Four taps give three Tap sounds.
        Assert.Equal(new[] { "Tap", "Tap", "Tap" }, Sounds());
    }

    [Fact]
    public void DeleteButtonResetsProgress()
    {
        Menu("{\"level\":5,\"currency\":300,\"lootboxes\":2,\"totalxp\":3,\"bestscore\":9,\"totalscore\":40,\"UnlockedSkins\":[1,2,3],\"characterselected\":3}");
        Tap("SettingsButton");
        Host.Frame();
        Tap("DeleteButton");
        Host.Frame();
        // One frame after Delete the main menu is back, with progress zeroed except level 1 and
        // skin 1.
        Assert.Equal("Main Menu", Scene);
        Assert.Equal(new float[] { 1, 0, 0, 0, 0, 0, 1 }, new[] { GameManager.Level, GameManager.Currency, GameManager.Lootboxes, GameManager.XP, GameManager.BestScore, GameManager.TotalScore, GameManager.CharacterSelected });
        Assert.Equal(new List<float> { 1 }, GameManager.UnlockedSkins);
        // This frame lets the new menu run Start before the label is read.
        Host.Frame();
        Assert.Equal("EQUIPPED", Text("BuyButton"));
        // The reset values are written to the save file as well.
        Assert.Contains("\"level\":1,\"lootboxes\":0,\"totalxp\":0,\"currency\":0", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void LinkButtonsOpenTheirUrls()
    {
        Menu();
        Tap("MoreGamesButton");
        Tap("FacebookButton");
        Tap("TwitterButton");
        Tap("SettingsButton");
        // PolicyButton belongs to the Settings scene, which loads at the end of this frame.
        Host.Frame();
        Tap("PolicyButton");
        // The four link buttons must each print a different https url line.
        Assert.Equal(4, Output.ToString().Split('\n').Where(l => l.StartsWith("url: https://")).Distinct().Count());
    }
}
