/*
 * Each frame, copies baseText into myText after passing it through the language asset's
 * EncryptForLanguage for the chosen race.
 */
using UnityEngine;
using UnityEngine.UI;

using Models;

public class TranslateToLanguageTest : MonoBehaviour
{
    [SerializeField] private Text baseText;
    [SerializeField] private Text myText;
    [SerializeField] private Race race;
    [SerializeField] private LanguageAsset languageAsset;

    private void Update()
    {
        myText.text = languageAsset.EncryptForLanguage(race, baseText.text);
    }
}
