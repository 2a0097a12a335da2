/*
 * Subscribes in Awake to buttonPause's click and answers it by asking MenuManager to activate the
 * pause menu.
 */
using ZalvaTor.Gui.Components;
using ZalvaTor.Gui.Menu;

namespace ZalvaTor.Gui.Hud.Parts
{

    /// <summary>
    /// In game pause button.
    /// </summary>
    public class MainHudPart : HudPart
    {
        public Button buttonPause;

        private void Awake()
        {
            buttonPause.OnClicked += OnPauseClicked;
        }

        private void OnPauseClicked(GuiComponent sender)
        {
            MenuManager.Instance.ActivatePauseMenu();
        }
    }

}
