/*
 * Runs the game's day loop from TimeController events. Initialize creates the player from the data
 * assets, seeds the inventory with the asset's items and connects the inventory, applications and
 * loot views; Show starts the first day. When the loot phase starts, finished adventures are
 * removed and their loot is shown. When applications start, the day's characters are offered, each
 * approval creates an adventure, and all of them go onto the timeline together. When a day ends,
 * the next one starts.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TimeFlow;
using Models;

namespace UI.Screens
{
    public class MainMenuScreen : Screen
    {
        [SerializeField] private Inventory.InventoryView inventory;
        [SerializeField] private Timeline.TimelineView timeline;
        [SerializeField] private Resumes.ApplicationsView applications;
        [SerializeField] private Loot.LootView lootView;

        [Header("Data")]
        [SerializeField] private CharacterAsset characterAsset;
        [SerializeField] private ItemAsset itemAsset;
        [SerializeField] private ExplorationAsset explorationAsset;
        [SerializeField] private LootAsset lootAsset;
        [SerializeField] private WordAsset wordAsset;
        [SerializeField] private LevelingAsset levelingAsset;
        [SerializeField] private LanguageAsset languageAsset;

        private TimeController timeController;
        private List<CharacterAdventure> currentAdventures;
        private List<CharacterAdventure> newAdventures;
        private Player player;

        protected override void OnBackPressed()
        {

        }

        public override void Initialize(ScreenController controller)
        {
            base.Initialize(controller);

            currentAdventures = new List<CharacterAdventure>();
            player = new Player(levelingAsset, languageAsset, wordAsset);
            player.Inventory.AddRange(itemAsset.Items);

            timeController = FindObjectOfType<TimeController>();
            timeController.LootStarted += ShowLoot;
            timeController.ApplicationsStarted += ShowApplications;
            timeController.DayEnded += ShowEndOfDay;

            inventory.gameObject.SetActive(false);
            applications.gameObject.SetActive(false);
            lootView.gameObject.SetActive(false);

            applications.ItemGiven += OnItemAttributed;
            applications.ApplicationsApproved += OnApplicationsSelected;

            lootView.FinishedLoot += OnAllLootCollected;
            // Each collected loot item is appended to the player's inventory list.
            lootView.LootCollected += player.Inventory.Add;

            // The inventory view is filled here from the starting items.
            inventory.Setup(itemAsset.InventorySize, player.Inventory.ToArray());
        }
       
        public override void Show(bool skipAnimation = false)
        {
            base.Show(skipAnimation);
            timeline.Setup(timeController);
            timeController.StartDay();
        }

        private void ShowLoot()
        {
            // Copied to an array first, so the list can be changed in the loop below.
            var finishedAdventures = currentAdventures.Where(a => a.HasFinished(timeController.CurrentDay)).ToArray();
            inventory.gameObject.SetActive(true);
            foreach(var finished in finishedAdventures)
            {
                // Dungeon progress takes each finished adventure's target in turn, so the last one
                // in the list decides its value.
                player.DungeonProgress = finished.TargetProgress;
                timeline.RemoveAdventure(finished);
                currentAdventures.Remove(finished);
            }

            // With no finished adventures, no loot screen opens and the loot phase ends at once.
            if (finishedAdventures.Length == 0)
            {
                timeController.FinishLoot();
                return;
            }

            lootView.gameObject.SetActive(true);
            lootView.Setup(finishedAdventures, player);
        }

        private void ShowApplications()
        {
            // A fresh list for each applications phase. It collects one adventure per approval
            // until OnApplicationsSelected moves them into currentAdventures.
            newAdventures = new List<CharacterAdventure>();
            // The day's characters depend on the current day and on how many items the player
            // holds.
            applications.Setup(characterAsset.GetCharactersForDay(timeController.CurrentDay, player.Inventory.Count), characterAsset.DraftSize, player);
            applications.gameObject.SetActive(true);
        }

        private void ShowEndOfDay()
        {
            timeController.StartDay();
        }

        private void OnItemAttributed(Character character, Item item)
        {
            // The adventure starts on the current day, from the player's dungeon progress at the
            // moment of approval.
            var adventure = new CharacterAdventure(character, item, timeController.CurrentDay, explorationAsset, player.DungeonProgress, 
                                                   wordAsset, lootAsset, itemAsset);
            newAdventures.Add(adventure);
        }

        private void OnApplicationsSelected()
        {
            currentAdventures.AddRange(newAdventures);

            applications.Hide();
            timeline.AddAdventures(newAdventures.ToArray());
            timeController.FinishApplications();
        }

        private void OnAllLootCollected()
        {
            lootView.gameObject.SetActive(false);
            timeController.FinishLoot();
        }
    }
}
