/*
 * Checks the scene's core wiring end to end: where the GUI camera and HUD sit, that a level load
 * through AwesomeCore reaches the managers, that the sample program prints the expected state
 * lines for a scripted input, and how the objective pointer eases its rotation over frames. Each
 * test uses the scene from the SceneTest base and advances it with scene.Frame, an empty string
 * meaning a frame with no input.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;
using ZalvaTor.Core;
using ZalvaTor.Core.Managers;

namespace ZalvaTor.Tests
{

    public class CoreTests : SceneTest
    {
        [Fact]
        public void SceneWiresItself()
        {
            UnityEngine.Camera guiCamera = scene.Gui.GuiCamera;

            Assert.Same(scene.Gui.camera, guiCamera);
            Assert.True(guiCamera.orthographic);
            Assert.Equal(20f, guiCamera.farClipPlane);
            Assert.Equal(new Vector3(1000f, 1000f, 1000f), scene.Gui.transform.position);
            Assert.Same(scene.Gui.transform, scene.Hud.HudTransform.parent);
            Assert.Equal(5f, scene.Hud.HudTransform.localPosition.z);
        }

        [Fact]
        public void LevelLoadedThroughTheCoreReachesTheManagers()
        {
            // Moves the GUI away from its set place, so the last check shows that the level load
            // put it back at 1000,1000,1000.
            scene.Gui.transform.position = Vector3.zero;

            AwesomeCore.Instance.LoadLevel("Next");

            Assert.Equal("Next", Application.loadedLevelName);
            // The main menu does not survive the load, so its reference reads false.
            Assert.False(scene.MainMenu);
            Assert.Equal(new Vector3(1000f, 1000f, 1000f), scene.Gui.transform.position);
        }

        [Fact]
        public void SampleInputShowsEachResult()
        {
            Host.Clear();
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Feeds the text of sample.txt, taken from the test output folder, to Program.Main as
            // its standard input.
            Console.SetIn(new StringReader(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample.txt"))));
            Console.SetOut(output);
            try
            {
                Program.Main();
            }
            finally
            {
                // Restored in finally, so a Main that throws still hands later output back to the
                // console.
                Console.SetOut(console);
            }
            // Each index picks one printed line, counting from 0.
            string[] frames = output.ToString().Split('\n');

            Assert.Contains("sound=off", frames[1]);
            Assert.Contains("sound=on", frames[4]);
            Assert.Contains("level=LoadingTheCity quit=no sound=on menus=none", frames[7]);
            Assert.Contains("menus=PauseMenu", frames[10]);
            Assert.Contains("menus=none", frames[12]);
            Assert.Contains("gui=off scroll=0.75", frames[18]);
            Assert.Contains("gui=on scroll=0.75 bar=3", frames[20]);
        }

        [Fact]
        public void ObjectivePointerEasesTowardTheTargetFromThePlayer()
        {
            scene.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(0f, 15f, 0f));
            Transform pointer = scene.Pointer.transform;
            float yaw = pointer.rotation.eulerAngles.y;

            scene.Frame("");
            // One frame moves the pointer only part of the way: more than 0.1 degree off its start
            // but short of 29, so it eases rather than jumps.
            Assert.InRange(pointer.rotation.eulerAngles.y, yaw + 0.1f, 29f);
            Frames(300);
            Assert.Equal(30f, pointer.rotation.eulerAngles.y, 1);

            scene.Pointer.target = null;
            Frames(300);
            // A quaternion with w of 1 is the identity, so without a target the pointer eases back
            // to no rotation.
            Assert.Equal(1f, pointer.rotation.w, 4);

            WorldManager.Instance.MainPlayer = null;
            scene.Pointer.target = scene.Target;
            Frames(10);
            // With no main player the pointer stays at identity even though it has a target, so it
            // needs both to turn.
            Assert.Equal(1f, pointer.rotation.w, 4);
        }

        private void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                scene.Frame("");
            }
        }
    }

}
