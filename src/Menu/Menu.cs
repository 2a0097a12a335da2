using UnityEngine;

namespace ZalvaTor.Gui.Menu
{

    public abstract class Menu : MonoBehaviour
    {
        /// <summary>
        /// Flags read by the menu stack code that shows and hides menus.
        /// </summary>
        public bool disableBackButton;
        /// <summary>
        /// Meant to empty the menu stack when this menu is shown.
        /// </summary>
        public bool clearMenuStack;

        /// <summary>
        /// Called on OnEnable, but occurs before this is added in the stack.
        /// </summary>
        public virtual void OnStacked()
        {
        }

        /// <summary>
        /// Called at the next frame after the menu has been removed from the stack.
        /// </summary>
        public virtual void OnUnstacked()
        {
        }
    }

}
