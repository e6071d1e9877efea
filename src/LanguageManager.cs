/*
 * Applies the chosen language to a fixed set of UI texts, and picks between German and English
 * strings for messages built in code, based on AccountManager.userData.language.
 */
using UnityEngine;
using TMPro;
using static AccountManager;

public class LanguageManager : MonoBehaviour
{
    public TextMeshProUGUI[] texts;
    public string[] deutsch;
    public string[] english;

    public void setLanguage(Languages language)
    {
        if (language == Languages.deutsch)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                // The arrays are matched by index, so deutsch and english need at least as many
                // entries as texts. A literal "/n" typed in the inspector becomes a real line
                // break.
                texts[i].text = deutsch[i].Replace("/n", "\n");
            }
        }

        else if (language == Languages.english)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].text = english[i].Replace("/n", "\n");
            }
        }
        CalendarManager.lastRefresh = System.DateTime.Now.AddMinutes(-5);
    }

    public static string SetText(string deutsch, string english)
    {
        if (AccountManager.userData.language == Languages.english) return english;

        if (AccountManager.userData.language == Languages.deutsch) return deutsch;

        // Any language value other than the two handled falls back to English.
        return english;
    }
}
