/*
 * Each time the menu is enabled, it plays cameraAnimation on the main camera's Animation
 * component. The play button loads the LoadingTheCity level, and Escape quits through AwesomeCore.
 */
using ZalvaTor.Core;
using ZalvaTor.Gui.Components;
using UnityEngine;

namespace ZalvaTor.Gui.Menu
{

    public class MainMenu : Menu
    {
        public AnimationClip cameraAnimation;
        public Button buttonToggleSound;
        public Button buttonPlay;
        public Button buttonMoreGames;

        private void Awake()
        {
            buttonPlay.OnClicked += OnPlayClicked;
            buttonMoreGames.OnClicked += OnMoreGamesClicked;
        }

        private void Update()
        {
            // Checked every frame while this menu is active, so Escape quits the game while the
            // menu is shown.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AwesomeCore.Quit();
            }
        }

        private void OnEnable()
        {
            UnityEngine.Camera camera = UnityEngine.Camera.main;
            // The main camera must carry an Animation component; the clip is reassigned before
            // each Play.
            var animation = camera.GetComponent<Animation>();
            animation.clip = cameraAnimation;
            animation.Play();
        }

        private void Start()
        {
        }

        private void OnPlayClicked(GuiComponent sender)
        {
            AwesomeCore.Instance.LoadLevel("LoadingTheCity");
        }

        private void OnMoreGamesClicked(GuiComponent sender)
        {
        }
    }

}
