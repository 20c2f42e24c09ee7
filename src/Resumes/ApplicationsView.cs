/*
 * Shows the day's applicant characters as small resume cards, in drafts of a fixed size. Clicking
 * a card opens the full resume over an input blocker. Approving it raises ItemGiven with the
 * character and item, closes the resume and moves to the next draft, so one approval is taken per
 * draft. After the last draft, ApplicationsApproved is raised.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Models;
using TimeFlow;

namespace UI.Resumes
{
    public class ApplicationsView : MonoBehaviour
    {
        [SerializeField] private ResumeView resumeView;
        [SerializeField] private Transform simpleResumesContainer;
        [SerializeField] private GameObject inputBlocker;

        private ResumeSimpleView[] resumeSimpleViews;
       
        private Character[] characters;
        private Player player;

        private int totalDrafts;
        private int currentDraft;
        private int draftSize;
        private TimeController timeController;
        
        public Action ApplicationsApproved;
        public Action<Character, Item> ItemGiven;

        public void Setup(Character[] dayCharacters, int draftPoolSize, Player curPlayer)
        {
            timeController = FindObjectOfType<TimeController>();

            resumeSimpleViews = simpleResumesContainer.GetComponentsInChildren<ResumeSimpleView>(true);
            CloseResume();

            // Assigned rather than added, so calling Setup again replaces the handler instead of
            // stacking a second one.
            resumeView.Approved = OnApplicationApproved;

            characters = dayCharacters;
            player = curPlayer;
            draftSize = draftPoolSize;
            // Integer division: 7 characters with a draft size of 3 give 2 drafts, showing
            // characters 0–2 and then 3–5. Fewer characters than one draft still give 1 draft.
            totalDrafts = Mathf.Max(1, dayCharacters.Length / draftPoolSize);
            SetDraft(0);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            resumeView.Hide();
        }

        private void SetDraft(int index)
        {
            currentDraft = index;
            var charactersInDraft = 0;
            List<Character> characterResumes = new List<Character>();
            // Takes at most draftSize characters, starting at the draft's first index and stopping
            // early at the end of the array.
            for (int i = currentDraft * draftSize; i < characters.Length && charactersInDraft < draftSize; i++, charactersInDraft++)
            {
                characterResumes.Add(characters[i]);
            }
            
            for (int i = 0; i < resumeSimpleViews.Length; i++)
            {
                // Cards beyond the draft's characters are hidden by passing a null character.
                if (i >= charactersInDraft)
                {
                    resumeSimpleViews[i].Setup(null, null);
                }
                else
                {
                    resumeSimpleViews[i].Setup(characterResumes[i], ApplicationClicked);
                }
            }
        }

        private void ApplicationClicked(ResumeSimpleView resume)
        {
            resumeView.Setup(resume.Character, player, false);
            inputBlocker.SetActive(true);
            resumeView.Show();
        }

        private void OnApplicationApproved(Character character, Item item)
        {
            ItemGiven?.Invoke(character, item);
            resumeView.Hide();
            inputBlocker.SetActive(false);
            // Only the approval in the last draft ends the applications phase.
            if (currentDraft < totalDrafts - 1)
            {
                SetDraft(currentDraft + 1);
                return;
            }

            ApplicationsApproved?.Invoke();
        }

        public void CloseResume()
        {
            inputBlocker.SetActive(false);
            resumeView.Hide();
        }
    }
}
