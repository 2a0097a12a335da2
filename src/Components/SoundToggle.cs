/*
 * Shows whichever of the two buttons matches the audio manager's sound state. Clicking the visible
 * button flips that state and then refreshes which button is shown.
 */
using ZalvaTor.Core.Managers;

namespace ZalvaTor.Gui.Components
{

    public class SoundToggle : GuiComponent
    {
        public Button buttonSoundOn;
        public Button buttonSoundOff;


        protected override void AwakeComponent()
        {
            // The on button turns sound off and the off button turns it on, so each click swaps to
            // the other button.
            buttonSoundOn.OnClicked += OnSoundDisableClicked;
            buttonSoundOff.OnClicked += OnSoundEnableClicked;

            UpdateSoundToggle();
        }

        private void UpdateSoundToggle()
        {
            // With no audio manager, the buttons keep whatever active state they already have.
            var audioManager = Manager<Audio.AudioManager>.Instance;
            if (audioManager == null)
            {
                return;
            }

            buttonSoundOn.gameObject.SetActive(audioManager.SoundEnabled);
            buttonSoundOff.gameObject.SetActive(!audioManager.SoundEnabled);
            
        }

        public void OnSoundEnableClicked(GuiComponent sender)
        {
            Manager<Audio.AudioManager>.Instance.SetSoundEnabled(true);
            UpdateSoundToggle();
        }

        public void OnSoundDisableClicked(GuiComponent sender)
        {
            Manager<Audio.AudioManager>.Instance.SetSoundEnabled(false);
            UpdateSoundToggle();
        }
    }

}
