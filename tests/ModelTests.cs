/*
 * Tests the game's models and its day clock by building each object from assets that Scene.Load
 * supplies and asserting exact values. Player tests cover experience, unlocked words and
 * translation, while LanguageAsset, CharacterAsset and CharacterAdventure tests cover ciphering,
 * the daily applicant roster and adventure progress and loot. The last test drives a
 * TimeController through Engine.Frame and records the order in which its events fire.
 */
using System.Linq;

using UnityEngine;
using Xunit;

using Models;
using TimeFlow;

// The stand-in engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
    /// <summary>
    /// Every Player and the encryption test share these language and word assets, so the expected
    /// cipher text matches across tests.
    /// </summary>
    private readonly LanguageAsset language = Scene.Load<LanguageAsset>();
    private readonly WordAsset words = Scene.Load<WordAsset>();

    /// <summary>
    /// Each call makes a new Player, which the first test shows starts with no Elf words.
    /// </summary>
    private Player NewPlayer() => new Player(Scene.Load<LevelingAsset>(), language, words);

    [Fact]
    public void AddXpIsTrueOnlyWhenTheLevelChangesAndUnlocksThatLevelsWords()
    {
        var player = NewPlayer();
        Assert.Empty(player.GetLevelWords(Race.Elf));
        // Experience adds up per race. A first 5 stays below the next level and returns false, and
        // the second 5 reaches 10 and returns true. A later 10, reaching 20, changes nothing,
        // while 30 changes the level again.
        Assert.False(player.AddXp(Race.Elf, 5));
        Assert.True(player.AddXp(Race.Elf, 5));
        Assert.Equal(new[] { "bow", "song", "moon" }, player.GetLevelWords(Race.Elf));
        Assert.False(player.AddXp(Race.Elf, 10));
        Assert.True(player.AddXp(Race.Elf, 10));
        // GetLevelWords gives only the current level's words, so the second level's three words
        // replace the first three.
        Assert.Equal(new[] { "forest", "river", "star" }, player.GetLevelWords(Race.Elf));
        // Orc experience is kept apart and is still zero.
        Assert.Empty(player.GetLevelWords(Race.Orc));
    }

    [Fact]
    public void TranslateKeepsKnownWordsInAnyCaseAndCiphersTheRest()
    {
        var player = NewPlayer();
        // With no Elf words unlocked, every word is ciphered, keeping its capital letter and the
        // space.
        Assert.Equal("Obj fbat", player.Translate(Race.Elf, "Bow song"));
        player.AddXp(Race.Elf, 10);
        // At 10 experience "bow" is known and kept as written, even when capitalised. "songs" is
        // not the whole word "song", so it is ciphered entirely.
        Assert.Equal("Bow fbatf", player.Translate(Race.Elf, "Bow songs"));
        // Known words belong to one race, and the Orc has none, so "bow" is ciphered with the Orc
        // alphabet.
        Assert.Equal("wgv", player.Translate(Race.Orc, "bow"));
    }

    [Fact]
    public void EncryptForLanguageKeepsCaseAndNonLettersAndTextOfRacesWithoutAlphabet()
    {
        // Letters are replaced with their case kept, and the comma, space and exclamation mark
        // pass through unchanged.
        Assert.Equal("Uryyb, Jbeyq!", language.EncryptForLanguage(Race.Elf, "Hello, World!"));
        // This asset holds only the Elf alphabet, so Orc text has no alphabet and comes back as it
        // was.
        var elvishOnly = new LanguageAsset { Alphabets = language.Alphabets.Where(a => a.Race == Race.Elf).ToArray() };
        Assert.Equal("Hello", elvishOnly.EncryptForLanguage(Race.Orc, "Hello"));
    }

    [Fact]
    public void CharactersForDayAreLimitedByDayInventoryAndCountAndWrapRound()
    {
        var characters = Scene.Load<CharacterAsset>();
        string[] Names(int day, int inventory) => characters.GetCharactersForDay(day, inventory).Select(c => c.Name).ToArray();
        // Day 1 with 6 items gives three applicants and day 2 with 1 item gives three others. Day
        // 2 with 0 items gives none.
        Assert.Equal(new[] { "Aelin", "Borin", "Grask" }, Names(1, 6));
        Assert.Equal(new[] { "Mara", "Lirien", "Dagna" }, Names(2, 1));
        Assert.Empty(Names(2, 0));
        // Day 3 with 10 items gives eight names, running past the end of the roster back to Aelin.
        Assert.Equal(new[] { "Urzog", "Tomas", "Aelin", "Borin", "Grask", "Mara", "Lirien", "Dagna" }, Names(3, 10));
    }

    [Fact]
    public void AdventureFinishesAfterItsDaysWithProgressWithinBoundsAndNamedLoot()
    {
        var items = Scene.Load<ItemAsset>();
        var elf = Scene.Load<CharacterAsset>().Characters[0];
        var adventure = new CharacterAdventure(elf, items.Items[0], 1, Scene.Load<ExplorationAsset>(), 0.3f, words,
                                               Scene.Load<LootAsset>(), items);
        Assert.Equal(0.4f, adventure.TargetProgress, 4);
        // The adventure starts on day 1, counts as unfinished on that day and as finished on day
        // 2.
        Assert.False(adventure.HasFinished(1));
        Assert.True(adventure.HasFinished(2));
        adventure.ProgressAdventure(1, 10f, 5f);
        Assert.Equal(0.5f, adventure.Progress, 4);
        // A report for day 3, past the end, holds progress at exactly 1.
        adventure.ProgressAdventure(3, 10f, 5f);
        Assert.Equal(1f, adventure.Progress);
        // Each of the four loot items is named by an unlocked word followed by an item name.
        Assert.Equal(new[] { "song Shield", "moon Bow", "forest Lantern", "river Rope" }, adventure.Loot.Select(i => i.FullName));
    }

    [Fact]
    public void DayRunsLootThenApplicationsThenTheClockUntilItEndsOnce()
    {
        // Engine.Frame runs every active MonoBehaviour in the static scene, so objects left by
        // other tests are cleared first.
        Engine.Clear();
        var time = new GameObject("Time").AddComponent<TimeController>();
        string phases = "";
        var ticks = 0f;
        time.LootStarted += () => phases += "loot ";
        time.ApplicationsStarted += () => phases += "applications ";
        time.DayEnded += () => phases += "end";
        time.DayTicked += delta => ticks += delta;

        time.StartDay();
        time.FinishLoot();
        Engine.Frame(1f);
        // The frame leaves time of day at 0 because the clock waits for FinishApplications.
        Assert.Equal((1, 0f, "loot applications "), (time.CurrentDay, time.TimeOfDay, phases));

        time.FinishApplications();
        // Fifteen one-second frames run past the end of the day.
        for (var i = 0; i < 15; i++)
            Engine.Frame(1f);
        // The clock stops at 10 with normalized progress 1, DayEnded fires once, and the ticks add
        // up to 10, not 15.
        Assert.Equal((10f, 1f, "loot applications end"), (time.TimeOfDay, time.DayNormalizedProgress, phases));
        Assert.Equal(10f, ticks);
        // Clearing again stops this TimeController from running in another test's frames.
        Engine.Clear();
    }
}
