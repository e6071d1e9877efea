/*
 * Applies light or dark mode. SetAppearance copies userData.appearance into the static
 * selectedAppearanceMode, which SetSprite and SetColor check to pick their dark or light argument.
 * It paints backgrounds white or black and texts the opposite, then has MainManager redo the main
 * menu buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static AccountManager;

public class AppearanceManager : MonoBehaviour
{
    public static AppearanceMode selectedAppearanceMode;

    public Image[] backgrounds;
    public TextMeshProUGUI[] texts;
    public MainManager mainManager;

    public static Sprite SetSprite(Sprite light, Sprite dark)
    {
        return selectedAppearanceMode == AppearanceMode.dark ? dark : light;
    }

    public static Color SetColor(Color light, Color dark)
    {
        return selectedAppearanceMode == AppearanceMode.dark ? dark : light;
    }

    public void SetAppearance()
    {
        selectedAppearanceMode = userData.appearance;

        foreach (Image background in backgrounds)
        {
            background.color = SetColor(Color.white, Color.black);
        }
        foreach (TextMeshProUGUI text in texts)
        {
            text.color = SetColor(Color.black, Color.white);
        }
        mainManager.SetMainMenuButtons();
    }
}
