/*
 * A GuiComponent that raises OnClicked, with itself as sender, when it is released; base.PressUp
 * runs first, so IsDown is already false when handlers run.
 */
using UnityEngine;

namespace ZalvaTor.Gui.Components
{

    public class Button : GuiComponent
    {
        public delegate void ClickEventHandler(GuiComponent sender);

        public event ClickEventHandler OnClicked;

        /// <summary>
        /// Releasing a pressed button clicks it.
        /// </summary>
        public override void PressUp(Vector3 position)
        {
            base.PressUp(position);

            if (OnClicked != null)
            {
                OnClicked(this);
            }
        }
    }

}
