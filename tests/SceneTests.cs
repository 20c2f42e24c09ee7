/*
 * Plays the main menu scene as a player would. Each test builds the scene fresh, steps time with
 * Engine.Frame, and presses and drags with Engine.Click and Engine.Drag. It checks the UI by
 * hierarchy paths under the canvas, where views made from templates end in "(Clone)". At returns
 * null for anything absent or destroyed, so null checks show whether a screen or item is present.
 * Private fields of MainMenuScreen are read by reflection, and the widget tests wire up their own
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;
using Xunit;

using Models;
using TimeFlow;
using UI.Common;
using UI.Screens;

/// <summary>
/// What the player does in the game, through the scene that the example builds.
/// </summary>
public class SceneTests : IDisposable
{
    /// <summary>
    /// The trailing slash lets slot names be appended straight after it.
    /// </summary>
    private const string Slots = "MainMenu/Inventory/Slots/";
    private const string Resume = "MainMenu/Applications/Resume";
    private readonly Transform canvas;

    public SceneTests()
    {
        // Objects from an earlier test are removed first.
        Engine.Clear();
        canvas = Scene.BuildMainMenu().transform;
        // This one frame runs Start on every new behaviour, so each test begins with the menu set
        // up on day one.
        Engine.Frame(Scene.FrameSeconds);
    }

    public void Dispose() => Engine.Clear();

    private GameObject At(string path) => Scene.Find(canvas, path)?.gameObject;
    private string TextAt(string path) => At(path).GetComponent<Text>().text;
    /// <summary>
    /// An item view sits in its slot as Item(Clone) with a Name text child, and an empty slot makes
    /// this throw a NullReferenceException.
    /// </summary>
    private string ItemIn(string slot) => TextAt(slot + "/Item(Clone)/Name");
    private TimeController Time => UnityEngine.Object.FindObjectOfType<TimeController>();
    /// <summary>
    /// Reads a private instance field of the menu screen by name, to reach the Player and LootAsset
    /// that it uses. A wrong name makes GetField return null and the call throw.
    /// </summary>
    private T MenuField<T>(string name) => (T)typeof(MainMenuScreen).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(At("MainMenu").GetComponent<MainMenuScreen>());

    private void Wait(float seconds)
    {
        // Rounding the frame count keeps a division that lands just under a whole number from
        // running one frame too few.
        for (var i = 0; i < Math.Round(seconds / Scene.FrameSeconds); i++)
            Engine.Frame(Scene.FrameSeconds);
    }

    private void GiveFirstItemToFirstApplicant()
    {
        // Clicking the applicant opens the Resume that the item is then dropped on.
        Engine.Click(At("MainMenu/Applications/Applicants/Applicant1"));
        Engine.Drag(At(Slots + "Slot1/Item(Clone)"), At(Resume));
    }

    [Fact]
    public void StartShowsTheMainMenuWithItsEntranceAnimationOnDayOne()
    {
        var timeline = At("MainMenu/Timeline").transform;
        Assert.Equal(0f, timeline.localScale.x);
        Wait(0.5f);
        // The entrance animation scales the timeline from 0 to 1 within half a second.
        Assert.Equal(1f, timeline.localScale.x);
        Assert.Equal(1, Time.CurrentDay);
        Assert.Equal("Sword", ItemIn(Slots + "Slot1"));
    }

    [Fact]
    public void ApplicationsShowADraftAndAClickOpensTheTranslatedResume()
    {
        Assert.Equal("Grask", TextAt("MainMenu/Applications/Applicants/Applicant3/Name"));
        // The resume exists only after an applicant is clicked.
        Assert.Null(At(Resume));
        Engine.Click(At("MainMenu/Applications/Applicants/Applicant1"));
        // Proficiencies and culture appear ciphered because no words are unlocked yet.
        Assert.Equal(("Aelin", "obj, fbat", "zbba sberfg"),
                     (TextAt(Resume + "/Name"), TextAt(Resume + "/Proficiencies"), TextAt(Resume + "/Culture")));
    }

    [Fact]
    public void GivingAnItemStartsTheAdventureOnTheTimelineAndTheClock()
    {
        GiveFirstItemToFirstApplicant();
        // Dropping the item closes the applications, empties its slot and adds a marker to the
        // timeline.
        Assert.Null(At("MainMenu/Applications"));
        Assert.Null(At(Slots + "Slot1/Item(Clone)"));
        Assert.NotNull(At("MainMenu/Timeline/Marker(Clone)"));
        Wait(1f);
        // The clock runs once the adventure starts, so one second of frames gives time of day 1.
        Assert.Equal(1f, Time.TimeOfDay, 3);
    }

    [Fact]
    public void TimelineMarkersAndFillFollowTheAdventure()
    {
        GiveFirstItemToFirstApplicant();
        Wait(5f);
        var marker = (RectTransform)At("MainMenu/Timeline/Marker(Clone)").transform;
        // Five seconds in, the marker sits at x 400 and the fill is half full.
        Assert.Equal(400f, marker.anchoredPosition.x, 1);
        Assert.Equal(0.5f, At("MainMenu/Timeline/Fill").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void LootOfDayTwoGivesExperienceThenItsItemsThenApplications()
    {
        GiveFirstItemToFirstApplicant();
        Wait(10f);
        // After 10 seconds the day turns to day 2 and the finished adventure's marker is gone.
        Assert.Equal(2, Time.CurrentDay);
        Assert.Null(At("MainMenu/Timeline/Marker(Clone)"));
        const string report = "MainMenu/Loot/Resume";
        Assert.Equal("Learned new words from Elf: bow, song, moon.", TextAt(report + "/Unlock"));
        // Now that bow and song are known, the proficiencies read in plain text.
        Assert.Equal("bow, song", TextAt(report + "/Proficiencies"));
        // The given Sword comes back in the report's item container.
        Assert.Equal("Sword", ItemIn(report + "/ItemContainer"));
        Assert.Equal(("song Shield", "moon Bow"), (ItemIn("MainMenu/Loot/LootSlots/LootSlot1"), ItemIn("MainMenu/Loot/LootSlots/LootSlot2")));

        var inventory = MenuField<Player>("player").Inventory;
        Engine.Drag(At("MainMenu/Loot/LootSlots/LootSlot1/Item(Clone)"), At(Slots + "Slot7"));
        // The loot screen stays open until every loot item has been dragged into a free slot.
        Assert.NotNull(At("MainMenu/Loot"));
        Engine.Drag(At("MainMenu/Loot/LootSlots/LootSlot2/Item(Clone)"), At(Slots + "Slot8"));
        Assert.Null(At("MainMenu/Loot"));
        // Both loot items have joined the inventory, making eight.
        Assert.Equal(8, inventory.Count);
        // Day 2's applications follow, with Mara first, as in CharacterAsset's day 2 roster.
        Assert.Equal("Mara", TextAt("MainMenu/Applications/Applicants/Applicant1/Name"));

        // A collected item moved within the inventory is no loot again.
        Engine.Click(At("MainMenu/Applications/Applicants/Applicant1"));
        Engine.Drag(At(Slots + "Slot7/Item(Clone)"), At(Slots + "Slot9"));
        // The count is unchanged and the resume is still open, so the move neither added the item
        // again nor ended the phase.
        Assert.Equal(8, inventory.Count);
        Assert.NotNull(At(Resume));
    }

    [Fact]
    public void AnAdventureWithNoLootLeavesTheLootPhase()
    {
        // The loot is set to zero on the screen's own LootAsset before the adventure, so the
        // adventure yields nothing.
        var lootAsset = MenuField<LootAsset>("lootAsset");
        (lootAsset.BaseLoot, lootAsset.LootPerProgress) = (0, 0f);
        GiveFirstItemToFirstApplicant();
        Wait(10f);
        // With nothing to collect, the loot screen does not stay and day 2's applications come
        // next.
        Assert.Null(At("MainMenu/Loot"));
        Assert.Equal("Mara", TextAt("MainMenu/Applications/Applicants/Applicant1/Name"));
    }

    [Fact]
    public void InventoryItemsMoveOnlyToFreeSlots()
    {
        Engine.Drag(At(Slots + "Slot1/Item(Clone)"), At(Slots + "Slot7"));
        Assert.Equal("Sword", ItemIn(Slots + "Slot7"));
        // Dropping on a taken slot is refused and the Shield stays in Slot2.
        Engine.Drag(At(Slots + "Slot2/Item(Clone)"), At(Slots + "Slot7"));
        Assert.Equal("Shield", ItemIn(Slots + "Slot2"));
        // A drag that ends on nothing also leaves the item where it was.
        Engine.Drag(At(Slots + "Slot2/Item(Clone)"), null);
        Assert.Equal("Shield", ItemIn(Slots + "Slot2"));
        Engine.Drag(At(Slots + "Slot7/Item(Clone)"), At(Slots + "Slot1"));
        Assert.Equal("Sword", ItemIn(Slots + "Slot1"));
        Assert.Null(At(Slots + "Slot7/Item(Clone)"));

        // A second Setup replaces the views that the first one made.
        At("MainMenu/Inventory").GetComponent<UI.Inventory.InventoryView>().Setup(12, new[] { new Item { FullName = "Rope" } });
        // Setup with 12 slots and one item fills Slot1 and leaves Slot2 empty, so the earlier
        // views are gone.
        Assert.Equal("Rope", ItemIn(Slots + "Slot1"));
        Assert.Null(At(Slots + "Slot2/Item(Clone)"));
    }

    /// <summary>
    /// Counts OnBackPressed calls to show how many Escape presses reached this screen.
    /// </summary>
    private class BackCounter : UI.Screen
    {
        public int Backs;
        protected override void OnBackPressed() => Backs++;
    }

    [Fact]
    public void EscapeReachesOnBackPressedAndHideCallsBackAfterTheOutAnimation()
    {
        var screen = new GameObject("Screen").AddComponent<BackCounter>();
        Engine.PressKey(KeyCode.Escape);
        // A key counts only during the frame after PressKey, because Frame clears pressed keys at
        // its end. That first frame also runs the new screen's Start before its Update.
        Engine.Frame(Scene.FrameSeconds);
        Engine.Frame(Scene.FrameSeconds);
        // The second frame shows that one press is handled once.
        Assert.Equal(1, screen.Backs);

        var hidden = false;
        // Taken before Hide because At finds nothing once the menu is destroyed.
        var timeline = At("MainMenu/Timeline").transform;
        At("MainMenu").GetComponent<MainMenuScreen>().Hide(() => hidden = true);
        Wait(0.2f);
        Assert.False(hidden);
        Wait(0.3f);
        // The out animation outlasts 0.2 seconds but ends within 0.5 seconds, and only then does
        // the callback run.
        Assert.True(hidden);
        Assert.Null(At("MainMenu"));
        // The menu is destroyed after the animation, which leaves the timeline scaled back to 0.
        Assert.Equal(0f, timeline.localScale.x);
    }

    [Fact]
    public void TranslateSceneTranslatesTheBaseTextEveryFrame()
    {
        var (baseText, translated) = Scene.BuildTranslate(Race.Elf);
        baseText.text = "Hello, World!";
        // The text is translated every frame, so a change to the base text shows after one frame.
        Engine.Frame(Scene.FrameSeconds);
        Assert.Equal("Uryyb, Jbeyq!", translated.text);
        baseText.text = "Bow";
        Engine.Frame(Scene.FrameSeconds);
        Assert.Equal("Obj", translated.text);
    }

    [Fact]
    public void ClickEffectShrinksWhilePressedUnlessDisabled()
    {
        var entry = At("MainMenu/Applications/Applicants/Applicant1");
        var effect = entry.GetComponent<ClickEffect>();
        // The handlers are called directly with null event data. Pressing scales the entry to 0.9
        // and releasing brings it back to 1.
        effect.OnPointerDown(null);
        Assert.Equal(0.9f, entry.transform.localScale.x, 4);
        effect.OnPointerUp(null);
        Assert.Equal(1f, entry.transform.localScale.x);
        effect.IsEnabled = false;
        effect.OnPointerDown(null);
        Assert.Equal(1f, entry.transform.localScale.x);
    }

    [Fact]
    public void DraggableStaysOnASlotThatCallsDropOnSlotAndOtherwiseGoesBack()
    {
        var home = new GameObject("Home").transform;
        var draggable = new GameObject("Draggable").AddComponent<Draggable>();
        draggable.transform.SetParent(home);
        // Scene.Wire sets the Draggable's private rectTransform and canvasGroup fields, and
        // DraggingParent is where it sits while it is dragged.
        Scene.Wire(draggable, "rectTransform", draggable.transform, "canvasGroup", draggable.gameObject.AddComponent<CanvasGroup>());
        draggable.DraggingParent = canvas;
        var keeping = new GameObject("Keeping").AddComponent<DraggableSlot>();
        // Keeping calls DropOnSlot for each Draggable dropped on it. Refusing has no Dropped
        // handler, so a drag ending there sends the item back.
        keeping.Dropped = d => d.DropOnSlot(keeping.transform);
        var refusing = new GameObject("Refusing").AddComponent<DraggableSlot>();

        Engine.Drag(draggable.gameObject, refusing.gameObject);
        Assert.Equal(home, draggable.transform.parent);
        Engine.Drag(draggable.gameObject, keeping.gameObject);
        Assert.Equal(keeping.transform, draggable.transform.parent);
        // Raycast blocking is back on after the drop, so the item can be dragged again.
        Assert.True(draggable.GetComponent<CanvasGroup>().blocksRaycasts);
        // A later drag that ends on no slot goes back to the slot it was kept on.
        Engine.Drag(draggable.gameObject, refusing.gameObject);
        // The slot where the item was kept becomes its new home.
        Assert.Equal(keeping.transform, draggable.transform.parent);
    }
}
