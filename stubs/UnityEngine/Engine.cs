// A stand-in for the Unity engine: camera, physics, rendering, input, application and time, plus Host,
// the part that a host program plays here in Unity's place (run a frame, clear the world).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    /// <summary>
    /// Always an orthographic projection from the camera's position and rotation.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public bool isOrthoGraphic
        {
            get { return orthographic; }
            set { orthographic = value; }
        }

        /// <summary>
        /// The camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                return GameObject.all.Where(o => o.live && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = 2f*orthographicSize;
            var local = new Vector3((position.x - 0.5f)*height*Screen.width/Screen.height,
                (position.y - 0.5f)*height, position.z);
            return transform.position + transform.rotation*local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x/Screen.width, position.y/Screen.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// Starts in the camera's own plane and runs along its forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y)), transform.forward);
        }
    }

    /// <summary>
    /// A box in world space around the transform's position; its rotation and scale are ignored.
    /// </summary>
    public class BoxCollider : Component
    {
        public bool enabled = true;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
        }

        /// <summary>
        /// The nearest box that the ray enters; a ray that starts inside a box does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in GameObject.all.Where(o => o.live).SelectMany(o => o.components).OfType<BoxCollider>())
            {
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                Bounds bounds = box.bounds;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (direction[axis] == 0f)
                    {
                        // Parallel to this axis and outside its slab: never in the box (NaN fails every test).
                        if (origin[axis] < bounds.min[axis] || origin[axis] > bounds.max[axis])
                        {
                            enter = float.NaN;
                        }
                        continue;
                    }
                    float near = (bounds.min[axis] - origin[axis])/direction[axis];
                    float far = (bounds.max[axis] - origin[axis])/direction[axis];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (box.enabled && enter > 0f && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.point = origin + direction*enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public abstract class Renderer : Component
    {
        public bool enabled = true;

        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>
        /// The sprite's size, centred at the transform.
        /// </summary>
        public override Bounds bounds
        {
            get { return new Bounds(transform.position, sprite != null ? sprite.size : Vector3.zero); }
        }
    }

    public class Sprite : Object
    {
        public Vector3 size;
    }

    public class AnimationClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: a clip that is played counts as playing from then on.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = clip != null;
            return isPlaying;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    /// <summary>
    /// There is no editor, so nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector3 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>
    /// The host sets the input of each frame; it is cleared after the frame, and Down and Up follow
    /// from the frame before.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseButtonHeldBefore;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseButtonHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetMouseButton(button) && !mouseButtonHeldBefore;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mouseButtonHeld && mouseButtonHeldBefore;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void EndFrame()
        {
            mouseButtonHeldBefore = mouseButtonHeld;
            mouseButtonHeld = false;
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    public static class Application
    {
        public static bool isEditor;
        public static bool isPlaying;
        public static string loadedLevelName = "";
        private static readonly List<string> levels = new List<string>();

        /// <summary>
        /// Set once Quit is called; a player exits then.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Leaves the scene: destroys the root objects that DontDestroyOnLoad doesn't keep, then sends
        /// OnLevelWasLoaded to what remains. Levels are numbered in the order they are first loaded.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject gameObject in GameObject.all.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Object.Destroy(gameObject);
            }
            loadedLevelName = name;
            if (!levels.Contains(name))
            {
                levels.Add(name);
            }
            foreach (Component component in GameObject.all.Where(o => o.live).SelectMany(o => o.components).ToArray())
            {
                if (component.awoken && !component.destroyed)
                {
                    component.Send("OnLevelWasLoaded", levels.IndexOf(name));
                }
            }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// The length of a frame, set by the host.
        /// </summary>
        public static float unscaledDeltaTime = 1f/60f;

        public static float deltaTime
        {
            get { return unscaledDeltaTime*timeScale; }
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public struct LayerMask
    {
        private static readonly string[] builtInLayers = {"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI"};

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(builtInLayers, layerName);
        }
    }

    /// <summary>
    /// What a host program does in Unity's place.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Runs one frame with the input set: Start once before the first Update, then Update on the
        /// enabled behaviours of active objects.
        /// </summary>
        public static void Frame()
        {
            Behaviour[] behaviours = GameObject.all.Where(o => o.live).SelectMany(o => o.components)
                .OfType<Behaviour>().Where(b => b.Running).ToArray();
            foreach (Behaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.Running)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (Behaviour behaviour in behaviours)
            {
                if (behaviour.Running)
                {
                    behaviour.Send("Update");
                }
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object and resets the engine's state, for a new world.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.all.Where(o => o.transform.parent == null).ToArray())
            {
                Object.Destroy(gameObject);
            }
            Input.mouseButtonHeld = false;
            Input.EndFrame();
            Application.quitRequested = false;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
        }
    }
}
