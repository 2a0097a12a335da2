using System.Collections.Generic;
using ZalvaTor.Core.Managers;
using UnityEngine;

namespace ZalvaTor.Gui.Menu
{

    /// <summary>
    /// The menu stack: the menu on top is shown, and the back key takes it off.
    /// </summary>
    public class MenuManager : Manager<MenuManager>
    {
        public Menu pauseMenu;

        private Stack<Menu> menuStack = new Stack<Menu>();

        /// <summary>
        /// Taken off the stack this frame; its OnUnstacked runs at the next frame.
        /// </summary>
        private Menu unstackedMenu;

        public void ActivatePauseMenu()
        {
            ShowMenu(pauseMenu);
        }

        protected override void UpdateManager()
        {
            if (unstackedMenu != null)
            {
                unstackedMenu.OnUnstacked();
                unstackedMenu = null;
            }

            // Escape is the Android back key.
            if (Input.GetKeyDown(KeyCode.Escape)
                && menuStack.Count > 0
                && !menuStack.Peek().disableBackButton)
            {
                unstackedMenu = menuStack.Pop();
                unstackedMenu.gameObject.SetActive(false);

                if (menuStack.Count > 0)
                {
                    menuStack.Peek().gameObject.SetActive(true);
                }
            }
        }

        private void ShowMenu(Menu menu)
        {
            if (menu.clearMenuStack)
            {
                while (menuStack.Count > 0)
                {
                    menuStack.Pop().gameObject.SetActive(false);
                }
            }
            else if (menuStack.Count > 0)
            {
                menuStack.Peek().gameObject.SetActive(false);
            }

            menu.gameObject.SetActive(true);
            menu.OnStacked();
            menuStack.Push(menu);
        }
    }

}
