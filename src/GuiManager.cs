/*
 * Routes touch input, and in the editor mouse input, to the GuiComponent hit by a ray from the GUI
 * camera. Each frame UpdateSelection snapshots up to maxTouches touches along with the component
 * under each. ProcessTouchInput then sends PressDown, UpdatePressedDown and PressUp to the
 * components held per finger in downComponents. The mouse path keeps its own pair,
 * clickedComponent and prevClickedComponent. A release tied to no component raises
 * OnClickedNothing, and Disable drops every held press, as ScrollViewController does while its
 * content is dragged.
 */
using System;
using System.Collections.Generic;
using ZalvaTor.Core;
using ZalvaTor.Core.Managers;
using ZalvaTor.Gui.Components;
using UnityEngine;

namespace ZalvaTor.Gui
{

    [RequireComponent(typeof (UnityEngine.Camera))]
    public class GuiManager : Manager<GuiManager>
    {
        /// <summary>
        /// Touches beyond this count are left out of UpdateSelection, so they can't overflow the
        /// per-frame arrays.
        /// </summary>
        private const byte maxTouches = 4;

        /// <summary>
        /// Shared by GetComponentByRay and TouchHasCollision, so it holds the latest raycast
        /// result, which OnDrawGizmos draws.
        /// </summary>
        private RaycastHit rayCastHit;

        /// <summary>
        /// Input.touchCount each frame, at most maxTouches. ProcessTouchInput loops over this many entries.
        /// </summary>
        private int touchCount; // Number of touches for this frame

        private GuiComponent prevClickedComponent;
        private GuiComponent clickedComponent;

        /// <summary>
        /// Parallel arrays: entry i of nTouchedComps is the component hit by touch i of nTouches,
        /// or null.
        /// </summary>
        private Touch[] nTouches = new Touch[maxTouches];
        private GuiComponent[] nTouchedComps = new GuiComponent[maxTouches];

        /// <summary>
        /// Maps a fingerId to the component that finger pressed down; the entry lasts until that
        /// finger ends or is cancelled.
        /// </summary>
        private Dictionary<int, GuiComponent> downComponents =
            new Dictionary<int, GuiComponent>();

        public bool DebugInput;

        public delegate void EmptyClickEventHandler();

        public event EmptyClickEventHandler OnClickedNothing;

        public UnityEngine.Camera GuiCamera { get; protected set; }
        public int GuiLayer { get; private set; }

        public bool IsGuiEnabled
        {
            get { return GuiCamera.gameObject.activeSelf; }
            // Activates or deactivates the camera's whole GameObject, not just the camera
            // component.
            set { GuiCamera.gameObject.SetActive(value); }
        }

        public override void OnSceneChanged()
        {
            Transform gui = AwesomeCore.GetTransform(CoreTransforms.Gui);
            gui.position = new Vector3(1000f, 1000f, 1000f);

            GuiCamera = VerifyTransformComponent<UnityEngine.Camera>(CoreTransforms.Gui);
            GuiCamera.isOrthoGraphic = true;
            GuiCamera.farClipPlane = 20f;
            GuiCamera.clearFlags = CameraClearFlags.Depth;

            GuiLayer = LayerMask.NameToLayer("UI");

            // Clean out old references
            downComponents.Clear();

            Array.Clear(nTouches, 0, maxTouches);
            Array.Clear(nTouchedComps, 0, maxTouches);

            clickedComponent = null;
            prevClickedComponent = null;
        }

        protected override void UpdateManager()
        {
            // Selection must run first, because ProcessTouchInput reads the arrays it fills.
            UpdateSelection();
            ProcessTouchInput();

            // In the editor, the left mouse button drives the component under it.
            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Picked only on the frame the button goes down, so dragging onto another
                    // component does not change the target.
                    clickedComponent = GetComponentByRay(GuiCamera.ScreenPointToRay(Input.mousePosition));
                }
                ProcessMouseInput();
            }
        }

        private void ProcessMouseInput()
        {
            // Pressed down with mouse
            if (Input.GetMouseButton(0) && clickedComponent != null && !clickedComponent.IsDown)
            {
                clickedComponent.PressDown(Input.mousePosition);
            }

            if (clickedComponent != null && clickedComponent.IsDown)
            {
                clickedComponent.UpdatePressedDown(Input.mousePosition);
            }

            // Released left finger
            if (Input.GetMouseButtonUp(0))
            {
                // Trace: pressing on a button sets clickedComponent, and at the end of that frame
                // prevClickedComponent too. The release calls PressUp on it and clears both. A
                // press on nothing leaves both null, so the release raises OnClickedNothing
                // instead.
                if (prevClickedComponent != null)
                {
                    prevClickedComponent.PressUp(Input.mousePosition);
                    clickedComponent = null;
                    prevClickedComponent = null;
                }
                else if (OnClickedNothing != null)
                {
                    OnClickedNothing();
                }
            }

            if (clickedComponent != null)
            {
                prevClickedComponent = clickedComponent;
            }
        }

        private void ProcessTouchInput()
        {
            // Process input, directing touches into a dictionary for Gui components
            for (int i = 0; i < touchCount; ++i)
            {
                Touch touch = nTouches[i];
                GuiComponent touchedComp = nTouchedComps[i];

                // Pressed down on a gui component
                // NOTE: touch.position = Down, touch.deltaPosition = Move
                if (touch.phase == TouchPhase.Began
                    && touchedComp != null
                    && !downComponents.ContainsKey(touch.fingerId))
                {
                    // A press starts only for a Began touch over a component whose fingerId is not
                    // already held.
                    touchedComp.PressDown(touch.position);
                    downComponents[touch.fingerId] = touchedComp;
                }

                // Update all currently down touches
                if (downComponents.ContainsKey(touch.fingerId))
                {
                    GuiComponent downComp = downComponents[touch.fingerId];
                    // The held component keeps getting updates after the finger leaves it, because
                    // the lookup is by fingerId and not by what the ray currently hits.
                    downComp.UpdatePressedDown(touch.position);
                }

                // Released finger, or a touch the system cancelled
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (downComponents.ContainsKey(touch.fingerId))
                    {
                        downComponents[touch.fingerId].PressUp(touch.position);
                        downComponents.Remove(touch.fingerId);
                    }
                    else if (OnClickedNothing != null)
                    {
                        // Reached for a finger that ended without holding a component, such as one
                        // that began over empty space.
                        OnClickedNothing();
                    }
                }
            }
        }

        private void UpdateSelection()
        {
            // Store important information
            // for processing later
            Array.Clear(nTouches, 0, maxTouches);
            Array.Clear(nTouchedComps, 0, maxTouches);
            // Example: 6 touches give touchCount 4, and touches 4 and 5 are ignored this frame.
            touchCount = Math.Min(Input.touchCount, maxTouches);

            if (touchCount > 0)
            {
                for (int i = 0; i < touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);
                    Ray ray = GuiCamera.ScreenPointToRay(touch.position);

                    GuiComponent comp = GetComponentByRay(ray);

                    nTouches[i] = touch;
                    nTouchedComps[i] = comp;
                }
            }
        }

        public GuiComponent GetComponentByRay(Ray ray)
        {
            if (Physics.Raycast(ray, out rayCastHit))
            {
                Transform hit = rayCastHit.collider.transform;
                // Returns null when the hit collider's object has no GuiComponent.
                return hit.GetComponent<GuiComponent>();
            }

            return null;
        }

        public bool TouchHasCollision(Touch touch)
        {
            // Casts from the camera on this object rather than GuiCamera, and overwrites
            // rayCastHit.
            Ray ray = camera.ScreenPointToRay(touch.position);
            return Physics.Raycast(ray, out rayCastHit);
        }

        public bool IsFingerIdInUse(int fingerId)
        {
            // True only while a touch press started by this finger has not yet ended.
            return downComponents.ContainsKey(fingerId);
        }

        public void Disable()
        {
            // Held presses are dropped here, so no PressUp is sent later for any press held at
            // this point.
            clickedComponent = null;
            prevClickedComponent = null;
            downComponents.Clear();

            enabled = false;
        }

        public void Enable()
        {
            enabled = true;
        }

        protected virtual void OnDrawGizmos()
        {
            // Show only component tap
            if (!Application.isPlaying
                || GuiCamera == null
                || rayCastHit.point == Vector3.zero)
            {
                // A zero hit point counts as no hit, so nothing is drawn before the first raycast.
                return;
            }

            Gizmos.color = Color.red;
            Gizmos.DrawLine(GuiCamera.transform.position, rayCastHit.point);
        }
    }

}
