/*
 * Shows running adventures as markers along a horizontal bar. On each day tick it advances every
 * adventure using the controller's day, day length and time of day, then moves the adventure's
 * marker to the matching x position. The fill image tracks the furthest progress reached.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using TimeFlow;
using Models;

namespace UI.Timeline
{
    public class TimelineView : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private Image fillImage;
        [SerializeField] private CharacterTimelineView characterPrefab;

        private TimeController time;
        private List<CharacterTimelineView> characters = new List<CharacterTimelineView>();


        public void Setup(TimeController timeController)
        {
            time = timeController;
            fillImage.fillAmount = time.DayNormalizedProgress;
            time.DayTicked += TimeUpdate;
        }

        public void AddAdventures(CharacterAdventure[] adventures)
        {
            foreach (var adventure in adventures)
                AddCharacter(adventure);
        }

        public void RemoveAdventure(CharacterAdventure adventure)
        {
            // Markers are matched with Equals; an adventure with no marker is ignored.
            var character = characters.FirstOrDefault(c => c.Adventure.Equals(adventure));
            if(character != null)
            {
                characters.Remove(character);
                Destroy(character.gameObject);
            }
        }

        private void AddCharacter(CharacterAdventure adventure)
        {
            var characterView = Instantiate(characterPrefab, rectTransform);
            characterView.Setup(adventure);
            characterView.SetPosition(GetPositionForProgression(adventure.Progress));
            characters.Add(characterView);
        }

        private void TimeUpdate(float deltaTime)
        {
            var max = 0f;
            foreach (var characterTimeline in characters)
            {
                characterTimeline.Adventure.ProgressAdventure(time.CurrentDay, time.DayDurationSeconds, time.TimeOfDay);
                characterTimeline.SetPosition(GetPositionForProgression(characterTimeline.Adventure.Progress));
                max = Mathf.Max(max, characterTimeline.Adventure.Progress);
            }

            // The fill keeps the larger of its old value and the furthest progress, so the bar
            // does not go back when the leading adventure is removed.
            fillImage.fillAmount = Mathf.Max(max, fillImage.fillAmount);
        }

        private Vector2 GetPositionForProgression(float normalizedProgression)
        {
            // Progress from 0 to 1 maps across the bar's width; for example, 0.25 on an 800-wide
            // bar gives x = 200.
            return new Vector2(rectTransform.rect.size.x * normalizedProgression, 0f);
        }
    }
}
