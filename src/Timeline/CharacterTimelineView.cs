/*
 * Marker for one adventure on the timeline. It shows the character's picture, and TimelineView
 * places it with SetPosition, which sets its anchored position.
 */
using UnityEngine;
using UnityEngine.UI;

using Models;

namespace UI.Timeline
{
    public class CharacterTimelineView : MonoBehaviour
    {
        /// <summary>
        /// Kept so TimelineView can advance this adventure and find the marker when the adventure
        /// is removed.
        /// </summary>
        public CharacterAdventure Adventure { get; private set; }

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private Image background;
        [SerializeField] private Image characterPicture;

        public void Setup(CharacterAdventure adventure)
        {
            Adventure = adventure;
            characterPicture.sprite = adventure.Character.Picture;
        }

        public void SetPosition(Vector2 position)
        {
            rectTransform.anchoredPosition = position;
        }
    }
}
