/*
 * In Awake, finds the main menu screen, active or not, and initializes it, which hides it. In
 * Start, shows it with its animation, so initialization always comes first.
 */
using UnityEngine;

namespace UI
{
    public class ScreenController : MonoBehaviour
    {
        private Screens.MainMenuScreen mainMenu;
        private Screen currentScreen;

        private void Awake()
        {
            Initialize();
        }

        private void Start()
        {
            ShowScreen(mainMenu, false);
        }

        private void Initialize()
        {
            mainMenu = GetComponentInChildren<Screens.MainMenuScreen>(true);
            mainMenu.Initialize(this);
        }

        private void ShowScreen(Screen screen, bool skipAnimation = false)
        {
            currentScreen = screen;
            screen.Show(skipAnimation);
        }
    }
}
