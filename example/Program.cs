// The example: builds, on the stand-in engine (stubs/UnityEngine), the scene that a game of this
// framework holds, then plays Unity's part: one line of standard input a frame, one line of output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using ZalvaTor.Audio;
using ZalvaTor.Camera;
using ZalvaTor.Core;
using ZalvaTor.Core.Managers;
using ZalvaTor.Gui;
using ZalvaTor.Gui.Components;
using ZalvaTor.Gui.Hud;
using ZalvaTor.Gui.Hud.Components;
using ZalvaTor.Gui.Hud.Parts;
using ZalvaTor.Gui.Menu;

namespace Example
{

    public static class Program
    {
        /// <summary>
        /// Builds the scene once, then runs one frame per input line and prints its line. The quit
        /// flag is checked before the next read, so the frame that asks to quit still prints, and
        /// the loop also ends when ReadLine gives null at end of input.
        /// </summary>
        public static void Main()
        {
            Scene scene = Scene.Build();
            string line;

            // A player exits once quitting is asked.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine(scene.Frame(line));
            }
        }
    }

    /// <summary>
    /// The scene, wired as a scene file would wire it: objects built inactive, their fields set, then
    /// activated. Art is blank placeholders.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// One unit square shared by every row, so each row adds a 1 by 1 box to the content's
        /// bounds.
        /// </summary>
        private static readonly Sprite blank = new Sprite {size = new Vector3(1f, 1f, 0f)};

        public GuiManager Gui;
        public ScrollViewController Scroll;
        public HudManager Hud;
        public MenuManager Menus;
        public PauseMenu PauseMenu;
        public MainMenu MainMenu;
        public SoundToggle SoundToggle;
        public CameraInterface Cameras;
        public GameObject MainCamera;
        public Transform Target;
        public MainHudPart HudPart;
        public SegmentedBar Bar;
        public ObjectivePointer Pointer;

        /// <summary>
        /// Make leaves each root inactive, so every component here gets its fields set before its
        /// object is switched on in the loop near the end.
        /// </summary>
        public static Scene Build()
        {
            // It runs as the editor does.
            Application.isEditor = true;
            Application.isPlaying = true;
            Application.loadedLevelName = "MainMenu";

            var scene = new Scene();

            scene.MainCamera = Make("Main Camera", null, new Vector3(0f, 0f, -10f));
            // Camera.main finds the camera by this tag; unrotated at z = -10, it looks along +z,
            // so screen rays start in the plane z = -10.
            scene.MainCamera.tag = "MainCamera";
            scene.MainCamera.AddComponent<UnityEngine.Camera>();
            scene.MainCamera.AddComponent<Animation>();

            GameObject player = Make("Player", null, Vector3.zero);
            scene.Target = Make("Objective", null, new Vector3(10f, 0f, 10f)).transform;

            GameObject core = Make("AwesomeCore", null, Vector3.zero);
            core.AddComponent<AwesomeCore>();
            scene.Hud = core.AddComponent<HudManager>();
            scene.Menus = core.AddComponent<MenuManager>();
            core.AddComponent<AudioManager>();
            // The player is handed to WorldManager while the core is still inactive.
            core.AddComponent<WorldManager>().MainPlayer = player.AddComponent<Player>();

            // Named from CoreTransforms.Gui so that AwesomeCore.GetTransform finds this child with
            // Find instead of creating an empty one.
            GameObject gui = Make(CoreTransforms.Gui.ToString(), core, Vector3.zero);
            scene.Gui = gui.AddComponent<GuiManager>();
            scene.Scroll = gui.AddComponent<ScrollViewController>();
            scene.Scroll.Content = Make("Content", gui, Vector3.zero);
            scene.Scroll.Content.AddComponent<GuiComponent>();
            // A column taller than the view, so it scrolls by 2.
            for (int row = 0; row < 12; row++)
            {
                // Row r is centred at y = -0.5 - r and is 1 high, so row 0 covers 0 to -1 and row
                // 11 covers -11 to -12: a column 12 units tall.
                Make("Row " + row, scene.Scroll.Content, new Vector3(0f, -0.5f - row, 0f))
                    .AddComponent<SpriteRenderer>().sprite = blank;
            }

            // Prefabs are not in the scene: an inactive holder keeps them from waking.
            GameObject prefabs = Make("Prefabs", core, Vector3.zero);
            // Make leaves children active, so the holder is switched off by hand; being under the
            // core, it is not one of the roots switched on below.
            prefabs.SetActive(false);
            GameObject hudPrefab = Make("MainHudPart", prefabs, Vector3.zero);
            var mainHudPart = hudPrefab.AddComponent<MainHudPart>();
            mainHudPart.buttonPause = MakeButton("Pause", hudPrefab, -5.5f, 4f);
            var bar = Make("Bar", hudPrefab, new Vector3(-6f, 3f, 0f)).AddComponent<SegmentedBar>();
            bar.Sprite = blank;
            bar.Segments = 3;
            var pointer = Make("Pointer", hudPrefab, new Vector3(5.5f, 4f, 0f)).AddComponent<ObjectivePointer>();
            pointer.target = scene.Target;
            pointer.screenPosition = new Vector3(0.5f, 0.5f, 10f);
            // The manager gets the part itself; Bar and Pointer are later taken from whatever
            // GetHudPart returns, not from these locals.
            scene.Hud.HudParts.Add(mainHudPart);

            GameObject pauseMenu = Make("PauseMenu", core, Vector3.zero);
            pauseMenu.SetActive(false);
            scene.Menus.pauseMenu = scene.PauseMenu = pauseMenu.AddComponent<PauseMenu>();

            GameObject cameras = Make("CameraInterface", null, Vector3.zero);
            scene.Cameras = cameras.AddComponent<CameraInterface>();
            Make("ThirdPerson", cameras, Vector3.zero).AddComponent<CameraController>().CameraType =
                CameraType.ThirdPerson;

            // The first level's own object, in front of the GUI camera.
            GameObject menu = Make("MainMenu", null, new Vector3(1000f, 1000f, 1005f));
            scene.MainMenu = menu.AddComponent<MainMenu>();
            scene.MainMenu.cameraAnimation = new AnimationClip();
            scene.MainMenu.buttonPlay = MakeButton("Play", menu, 0f, 0f);
            scene.MainMenu.buttonMoreGames = MakeButton("More Games", menu, 0f, -1.5f);
            GameObject toggle = Make("SoundToggle", menu, new Vector3(4f, -3.5f, 0f));
            scene.SoundToggle = toggle.AddComponent<SoundToggle>();
            scene.SoundToggle.buttonSoundOn = MakeButton("Sound On", toggle, 0f, 0f);
            scene.SoundToggle.buttonSoundOff = MakeButton("Sound Off", toggle, 0f, 0f);

            foreach (GameObject root in new[] {scene.MainCamera, player, scene.Target.gameObject, core, cameras, menu})
            {
                root.SetActive(true);
                // The next level's own objects are not written, so all but the main menu is kept.
                if (root != menu)
                {
                    // Application.LoadLevel destroys only the roots that are not kept, so a level
                    // change removes the main menu and nothing else built here.
                    UnityEngine.Object.DontDestroyOnLoad(root);
                }
            }

            scene.Cameras.Initialize();
            scene.HudPart = HudManager.GetHudPart<MainHudPart>();
            scene.Bar = scene.HudPart.GetComponentsInChildren<SegmentedBar>()[0];
            scene.Pointer = scene.HudPart.GetComponentsInChildren<ObjectivePointer>()[0];

            return scene;
        }

        /// <summary>
        /// Only roots start inactive; a child stays active itself and follows its parent, so one
        /// SetActive on a root switches on its whole tree. The position is set after parenting, so
        /// it is local to the parent.
        /// </summary>
        private static GameObject Make(string name, GameObject parent, Vector3 localPosition)
        {
            var gameObject = new GameObject(name);

            if (parent == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.transform.parent = parent.transform;
            }
            gameObject.transform.localPosition = localPosition;

            return gameObject;
        }

        private static Button MakeButton(string name, GameObject parent, float x, float y)
        {
            GameObject button = Make(name, parent, new Vector3(x, y, 0f));
            // A 2 by 1 box centred on the button, the target that Physics.Raycast hits.
            button.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);

            return button.AddComponent<Button>();
        }

        /// <summary>
        /// Feeds one line of input to the engine, runs the frame and tells what a player would see.
        /// </summary>
        public string Frame(string line)
        {
            var touches = new List<Touch>();
            string[] words = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < words.Length; i++)
            {
                switch (words[i])
                {
                    case "touch":
                        touches.Add(new Touch
                        {
                            fingerId = int.Parse(words[i + 1]),
                            phase = (TouchPhase) Enum.Parse(typeof (TouchPhase), words[i + 2], true),
                            position = Point(words, i + 3)
                        });
                        i += 4;
                        break;
                    case "mouse":
                        // Held only for this frame: EndFrame clears it, so the next line without
                        // mouse is the frame in which GetMouseButtonUp is true.
                        Input.mouseButtonHeld = true;
                        Input.mousePosition = Point(words, i + 1);
                        i += 2;
                        break;
                    case "key":
                        Input.keysDown.Add((KeyCode) Enum.Parse(typeof (KeyCode), words[i + 1], true));
                        i += 1;
                        break;
                    default:
                        throw new FormatException("Unknown input: " + words[i]);
                }
            }

            Input.touches = touches.ToArray();
            // Runs Start and Update, then clears touches and keys, so this line's input never
            // reaches the next frame.
            Host.Frame();

            // The bool test on m skips a destroyed menu, so the main menu drops out of the list
            // after LoadLevel; an empty list prints as none.
            string menus = string.Join(",", new Menu[] {MainMenu, PauseMenu}
                .Where(m => m && m.gameObject.activeInHierarchy).Select(m => m.name));

            // Invariant culture keeps a dot as the decimal point; scroll has two decimals, and yaw
            // one, in degrees from 0 up to but not including 360.
            return string.Format(CultureInfo.InvariantCulture,
                "level={0} quit={1} sound={2} menus={3} hud={4} gui={5} scroll={6:0.00} bar={7} yaw={8:0.0} camera={9}",
                Application.loadedLevelName, Application.quitRequested ? "yes" : "no",
                AudioManager.Instance.SoundEnabled ? "on" : "off", menus == "" ? "none" : menus,
                Hud.HudTransform.gameObject.activeSelf ? "on" : "off", Gui.enabled ? "on" : "off",
                Scroll.Position, Bar.ActiveSlots, Pointer.transform.rotation.eulerAngles.y, Cameras.CameraType);
        }

        private static Vector3 Point(string[] words, int index)
        {
            return new Vector3(float.Parse(words[index], CultureInfo.InvariantCulture),
                float.Parse(words[index + 1], CultureInfo.InvariantCulture));
        }
    }

}
