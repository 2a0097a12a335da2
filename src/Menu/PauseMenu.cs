using UnityEngine;

namespace ZalvaTor.Gui.Menu
{

    /// <summary>
    /// Pauses the game while it is stacked.
    /// </summary>
    public class PauseMenu : Menu
    {
        public override void OnStacked()
        {
            Time.timeScale = 0f;
        }

        public override void OnUnstacked()
        {
            Time.timeScale = 1f;
        }
    }

}
