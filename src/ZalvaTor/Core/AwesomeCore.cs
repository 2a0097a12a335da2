using ZalvaTor.Core.Managers;
using UnityEngine;

namespace ZalvaTor.Core
{

    /// <summary>
    /// The core object that a game's first scene holds; it keeps itself, and the transforms under
    /// it, across levels.
    /// </summary>
    public class AwesomeCore : Manager<AwesomeCore>
    {
        protected override void AwakeManager()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// The core's child named after the core transform, created when missing.
        /// </summary>
        public static Transform GetTransform(CoreTransforms coreTransform)
        {
            return VerifyChild(Instance.transform, coreTransform.ToString());
        }

        public void LoadLevel(string levelName)
        {
            Application.LoadLevel(levelName);
        }

        public static void Quit()
        {
            Application.Quit();
        }
    }

}
