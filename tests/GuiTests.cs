/*
 * Drives the GUI by feeding scripted touch and mouse lines to scene.Frame, or taps through Tap,
 * and checks which control reacts: button clicks and misses, finger tracking, the sound toggle,
 * the segmented bar, HUD parts and drag scrolling. The constructor hooks two counters to the More
 * Games button's click and to the GUI's clicked-nothing event. xUnit builds a new instance for
 * each test, so both counters start at zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalvaTor.Gui.Components;
using ZalvaTor.Gui.Hud;
using ZalvaTor.Gui.Hud.Parts;

namespace ZalvaTor.Tests
{

    public class GuiTests : SceneTest
    {
        // Screen points: More Games at 400,210 and nothing at 200,300.
        private int clicks;
        /// <summary>
        /// Counts releases that click no control, whether the release lands on empty screen or its
        /// press was dropped.
        /// </summary>
        private int clickedNothing;

        public GuiTests()
        {
            scene.MainMenu.buttonMoreGames.OnClicked += sender => clicks++;
            scene.Gui.OnClickedNothing += () => clickedNothing++;
        }

        [Fact]
        public void TapClicksTheButtonUnderIt()
        {
            Tap(400, 210);
            Assert.Equal(1, clicks);
            Assert.Equal(0, clickedNothing);

            Tap(200, 300);
            Assert.Equal(1, clicks);
            Assert.Equal(1, clickedNothing);
        }

        [Fact]
        public void FingerKeepsDrivingTheControlItPressed()
        {
            scene.Frame("touch 0 began 400 210");
            // The finger slides off the button to 200,210 and lifts there, yet the click still
            // goes to More Games and not to nothing, so a press stays bound to the control it
            // began on.
            scene.Frame("touch 0 moved 200 210");
            scene.Frame("touch 0 ended 200 210");

            Assert.Equal(1, clicks);
            Assert.Equal(0, clickedNothing);
        }

        [Fact]
        public void CancelledTouchReleasesItsFinger()
        {
            scene.Frame("touch 0 began 400 210");
            // A cancelled touch frees finger id 0 and lets the button up without clicking it.
            scene.Frame("touch 0 canceled 400 210");

            Assert.False(scene.Gui.IsFingerIdInUse(0));
            Assert.False(scene.MainMenu.buttonMoreGames.IsDown);
        }

        [Fact]
        public void DisableDropsThePresses()
        {
            scene.Frame("touch 0 began 400 210");
            // Disabling between press and release drops the press, so the later release over the
            // button counts as clicking nothing.
            scene.Gui.Disable();
            scene.Gui.Enable();
            scene.Frame("touch 0 ended 400 210");

            Assert.Equal(0, clicks);
            Assert.Equal(1, clickedNothing);
        }

        [Fact]
        public void FiveTouchesDontStopInput()
        {
            // Four more fingers land elsewhere while finger 0 holds the button; its release still
            // clicks.
            scene.Frame("touch 0 began 400 210 touch 1 began 10 10 touch 2 began 20 10 touch 3 began 30 10 touch 4 began 40 10");
            scene.Frame("touch 0 ended 400 210");

            Assert.Equal(1, clicks);
        }

        [Fact]
        public void MouseClicksInTheEditor()
        {
            // One frame with the mouse at the button, then an empty frame, gives one click, as a
            // tap does.
            scene.Frame("mouse 400 210");
            scene.Frame("");

            Assert.Equal(1, clicks);
        }

        [Fact]
        public void SoundToggleShowsTheButtonOfTheState()
        {
            SoundToggle toggle = scene.SoundToggle;
            Assert.True(toggle.buttonSoundOn.gameObject.activeSelf);
            Assert.False(toggle.buttonSoundOff.gameObject.activeSelf);

            // The toggle sits at 640,90. Each tap flips the volume between 1 and 0 and shows only
            // the button of the new state.
            Tap(640, 90);
            Assert.Equal(0f, AudioListener.volume);
            Assert.False(toggle.buttonSoundOn.gameObject.activeSelf);
            Assert.True(toggle.buttonSoundOff.gameObject.activeSelf);

            Tap(640, 90);
            Assert.Equal(1f, AudioListener.volume);
            Assert.True(toggle.buttonSoundOn.gameObject.activeSelf);
        }

        [Fact]
        public void SegmentedBarGrowsShrinksAndLaysOutItsSlots()
        {
            SegmentedBar bar = scene.Bar;

            bar.Segments = 5;
            Assert.Equal(5, bar.ActiveSlots);
            Assert.Equal(5, bar.transform.childCount);
            Assert.Equal(new[] {0f, 1f, 2f, 3f, 4f}, bar.Slots.Select(slot => slot.transform.localPosition.x));

            // Shrinking disables the spare slots instead of removing them, so all five stay in
            // Slots.
            bar.Segments = 2;
            Assert.Equal(2, bar.ActiveSlots);
            Assert.Equal(new[] {true, true, false, false, false}, bar.Slots.Select(slot => slot.enabled));

            bar.Segments = 4;
            Assert.Equal(new[] {true, true, true, true, false}, bar.Slots.Select(slot => slot.enabled));

            var sprite = new Sprite();
            // The sprite is set on every slot, the disabled one included.
            bar.Sprite = sprite;
            Assert.All(bar.Slots, slot => Assert.Same(sprite, slot.sprite));
        }

        [Fact]
        public void HudManagerMakesEachPartOnce()
        {
            MainHudPart part = scene.HudPart;
            Assert.Same(scene.Hud.HudTransform, part.transform.parent);
            Assert.Same(part, HudManager.GetHudPart(typeof (MainHudPart)));
            Assert.Equal(new HudPart[] {part}, HudManager.GetHudParts());

            // Adding the same prefab again returns null and makes no second child.
            Assert.Null(scene.Hud.AddHudPartByPrefab(scene.Hud.HudParts[0]));
            Assert.Equal(1, scene.Hud.HudTransform.childCount);

            scene.Hud.SetHudEnabled(false);
            // Turning the HUD off makes its parts inactive in the hierarchy.
            Assert.False(part.gameObject.activeInHierarchy);
        }

        [Fact]
        public void DragScrollsWithinRangeAndHoldsTheGuiOff()
        {
            Transform content = scene.Scroll.Content.transform;
            float top = content.position.y;

            // One pixel is 1/60 of a unit: a jitter that moves the content but isn't scrolling.
            scene.Frame("touch 0 began 400 100");
            // Moving one pixel moves the content by 1/60 of a unit, yet the GUI stays enabled.
            scene.Frame("touch 0 moved 400 101");
            Assert.True(scene.Gui.enabled);
            Assert.Equal(top + 1f/60f, content.position.y, 3);

            // Going from 100 to 400 is 300 pixels, or 5 units, but Position stops at 1 and the
            // content moves only 2 units, so the scroll range here is 2 units; a drag this long
            // also turns the GUI off.
            scene.Frame("touch 0 moved 400 400");
            Assert.False(scene.Gui.enabled);
            Assert.Equal(1f, scene.Scroll.Position);
            Assert.Equal(top + 2f, content.position.y, 3);

            scene.Frame("touch 0 moved 400 0");
            Assert.Equal(0f, scene.Scroll.Position);

            // A frame with no touch ends the drag and turns the GUI back on.
            scene.Frame("");
            Assert.True(scene.Gui.enabled);
        }

        [Fact]
        public void ScrollPositionReadsZeroWhenTheContentFits()
        {
            // The transform is enumerated over a copy of its children, so each row can be
            // destroyed inside the loop.
            foreach (Transform row in scene.Scroll.Content.transform)
            {
                Object.Destroy(row.gameObject);
            }
            // Reset runs after the rows are gone; once the content fits, Position reads 0.
            scene.Scroll.Reset();

            Assert.Equal(0f, scene.Scroll.Position);
        }
    }

}
