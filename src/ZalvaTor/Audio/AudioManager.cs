/*
 * Holds the one sound switch: AwakeManager turns sound on, and SetSoundEnabled stores the flag and
 * sets the global listener volume to 1 or 0.
 */
using ZalvaTor.Core.Managers;
using UnityEngine;

namespace ZalvaTor.Audio
{

    public class AudioManager : Manager<AudioManager>
    {
        public bool SoundEnabled { get; private set; }

        protected override void AwakeManager()
        {
            // Sound is on at start.
            SetSoundEnabled(true);
        }

        public void SetSoundEnabled(bool enabled)
        {
            SoundEnabled = enabled;
            AudioListener.volume = enabled ? 1f : 0f;
        }
    }

}
