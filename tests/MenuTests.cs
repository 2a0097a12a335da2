/*
 * Drives the pause and main menus through the shared scene that SceneTest builds, feeding frames
 * of input text and checking which menu objects are active, the time scale, and the quit and
 * level-load state. Each test taps or sends Escape, then asserts after the frame that handles it;
 * some effects appear only a frame later.
 */
using UnityEngine;
using Xunit;
using ZalvaTor.Gui.Menu;

namespace ZalvaTor.Tests
{

    public class MenuTests : SceneTest
    {
        [Fact]
        public void PauseButtonPausesAndBackKeyResumes()
        {
            Tap(70, 540);
            Assert.True(scene.PauseMenu.gameObject.activeSelf);
            Assert.Equal(0f, Time.timeScale);

            scene.Frame("key Escape");
            Assert.False(scene.PauseMenu.gameObject.activeSelf);
            // Closing the menu does not restore time in that frame; the next empty frame sets it
            // back to 1.
            Assert.Equal(0f, Time.timeScale);

            scene.Frame("");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void BackKeyLeavesAMenuThatDisablesIt()
        {
            // With the back button disabled, Escape must leave the open pause menu showing.
            scene.PauseMenu.disableBackButton = true;
            scene.Menus.ActivatePauseMenu();
            scene.Frame("key Escape");

            Assert.True(scene.PauseMenu.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BackKeyShowsTheMenuBelowUnlessTheStackWasCleared(bool clearMenuStack)
        {
            PauseMenu first = scene.PauseMenu;
            var second = new GameObject("Second");
            second.SetActive(false);
            scene.Menus.ActivatePauseMenu();
            // Swapping in a second, inactive PauseMenu makes the next activation stack it above
            // the first.
            scene.Menus.pauseMenu = second.AddComponent<PauseMenu>();
            scene.Menus.pauseMenu.clearMenuStack = clearMenuStack;

            scene.Menus.ActivatePauseMenu();
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.activeSelf);

            scene.Frame("key Escape");
            Assert.False(second.activeSelf);
            // With clearMenuStack set, activating the second menu drops the first, so Escape
            // reveals nothing below.
            Assert.Equal(!clearMenuStack, first.gameObject.activeSelf);
        }

        [Fact]
        public void MainMenuAnimatesPlaysAndQuits()
        {
            var animation = scene.MainCamera.GetComponent<Animation>();
            Assert.Same(scene.MainMenu.cameraAnimation, animation.clip);
            Assert.True(animation.isPlaying);

            scene.Frame("key Escape");
            Assert.True(Application.quitRequested);

            Tap(400, 300);
            Assert.Equal("LoadingTheCity", Application.loadedLevelName);
        }
    }

}
