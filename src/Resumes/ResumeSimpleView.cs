/*
 * Small clickable resume card for one character. Setup with null hides the card and drops its
 * callback. Otherwise it shows the picture, name and mission type, and reports each click with
 * itself so the receiver can read Character.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Resumes 
{
    using Models;

    public class ResumeSimpleView : MonoBehaviour, IPointerClickHandler
    {
        public Character Character { get; private set; }
        
        [SerializeField] private UnityEngine.UI.Image picture;
        [SerializeField] private UnityEngine.UI.Text characterName;
        [SerializeField] private UnityEngine.UI.Text missionType;

        private Action<ResumeSimpleView> clicked;

        public void Setup(Character character, Action<ResumeSimpleView> clickCallback)
        {
            Character = character;

            if (character == null)
            {
                gameObject.SetActive(false);
                clicked = null;
                return;
            }

            clicked = clickCallback;

            gameObject.SetActive(true);
            picture.sprite = character.Picture;
            characterName.text = character.Name;
            missionType.text = character.MissionType.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A hidden card has no callback, so a click on it does nothing.
            clicked?.Invoke(this);
        }

    }
}
