using UnityEngine;

namespace ZalvaTor.Gui.Components
{
    /// <summary>
    /// Note: Remember to disable multi touch (in the inspector) if this component is in a
    /// normal (hierarchy) parent object with touch support.
    /// </summary>
    [RequireComponent(typeof (GuiManager))]
    [RequireComponent(typeof (BoxCollider))]
    [ExecuteInEditMode]
    public class ScrollViewController : MonoBehaviour
    {
        /// <summary>
        /// Content is placed at the camera's top-centre plus the scroll offset; if left empty,
        /// Awake creates a child with a GuiComponent.
        /// </summary>
        public GameObject Content;

        private GuiManager guiManager;
        /// <summary>
        /// Vertical displacement in world units, kept within 0 to offsetMax.
        /// </summary>
        private float offset;
        private float offsetMax;
        private bool mouseDragEnabled;
        private bool isScrolling;
        private Vector3 previousWorldPosition;

        /// <summary>
        /// Normalised scroll position from 0 to 1. It reads 0 when offsetMax is zero (content fits
        /// the view).
        /// </summary>
        public float Position
        {
            get { return offsetMax > 0f ? offset/offsetMax : 0f; }
            set { offset = Mathf.Clamp(value, 0f, 1f)*offsetMax; }
        }

        public bool IsScrolling
        {
            get { return isScrolling; }
            // Start and end hooks fire only on a real change of state, so setting the same value
            // twice does nothing.
            set
            {
                if (isScrolling && !value)
                {
                    OnScrollEnded();
                }
                else if (!isScrolling && value)
                {
                    OnScrollStarted();
                }
                isScrolling = value;
            }
        }

        private void Awake()
        {
            // The offset maths assumes a 1:1 orthographic mapping between viewport and world, so
            // the camera is forced to orthographic here.
            camera.orthographic = true;
            camera.clearFlags = CameraClearFlags.Depth;
            camera.farClipPlane = 20f;

            if (Content == null)
            {
                var go = new GameObject("Content", typeof (GuiComponent));
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;

                Content = go;
            }

            // Reset needs Content to exist, so it must run after the fallback above.
            Reset();
        }

        public void Reset()
        {
            // The editor can send Reset while Content is still empty; Awake's fallback fills it and
            // calls Reset again.
            if (Content == null)
            {
                Awake();
                return;
            }

            // Force a refresh for the contents linked to this controller
            // Any calucaltions regarding extents are updates after the content component bounds are 
            // updated
            GuiComponent contents = Content.GetComponent<GuiComponent>();
            // Bounds must be refreshed before UpdateMaxOffset reads Bounds.size, or the scroll
            // range would use stale extents.
            contents.Refresh();
            
            guiManager = GetComponent<GuiManager>();

            // Scrolling always restarts at the top after a reset.
            offset = 0f;
            UpdateMaxOffset();
            UpdateOffset();
            UpdateCollider();
        }

        [ContextMenu("Refresh")]
        private void Update()
        {
            // Input runs before UpdateOffset so a drag in this frame moves the content in the same
            // frame.
            UpdateInput();
            UpdateOffset();
        }

        [ContextMenu("Update collider")]
        public void UpdateCollider()
        {
            // Determine the width and height of the collider to be a perfect picking surface
            // This is done by taking the side corners of the camera
            Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(0f, 1f));
            Vector3 topRight = camera.ViewportToWorldPoint(new Vector3(1f, 1f));
            Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0f, 0f));

            // Width and height are the visible world area, so the collider catches a press
            // anywhere in the view.
            float width = (topRight - topLeft).x;
            float height = (topLeft - bottomLeft).y;

            var boxCollider = GetComponent<BoxCollider>();
            Vector3 size = boxCollider.size;
            size.x = width;
            size.y = height;
            boxCollider.size = size;
        }

        public void UpdateOffset()
        {
            Vector3 contentPos = GetContentPos();
            contentPos.y += offset;

            // Writing the transform only on change avoids dirtying it every frame.
            if (Content.transform.position != contentPos)
            {
                Content.transform.position = contentPos;
            }
        }

        [ContextMenu("Update max offset")]
        public void UpdateMaxOffset()
        {
            // How to determine scrolling
            // 1. Content top - Content bottom = height
            // 2. Get viewport; view top - height = bottom
            // 3. Content top - view bottom = max scrolling (how much extra we can scroll)
            Vector3 contentPos = GetContentPos();
            GuiComponent contents = Content.GetComponent<GuiComponent>();

            float height = contents.Bounds.size.y;

            // Viewport y = 0 is the bottom edge.
            Vector3 viewBottom = camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, 1f));

            // Content grows downward from its anchor, so its lowest point is anchor.y minus its
            // height.
            var contentBottom = new Vector3(contentPos.x, contentPos.y - height);

            // Example: view bottom at y = -5 and content bottom at y = -12 gives offsetMax = 7.
            // Content shorter than the view gives 0, which means no scrolling.
            offsetMax = Mathf.Clamp((viewBottom.y - contentBottom.y), 0f, int.MaxValue);
        }

        private void UpdateInput()
        {
            // Determine whether to touch input or mouse input
            Vector3 inputPosition = GetInputPosition();
            // Zero doubles as "no press", so releasing clears the drag origin and ends scrolling.
            if (inputPosition == Vector3.zero)
            {
                previousWorldPosition = Vector3.zero;
                IsScrolling = false;
                return;
            }

            Vector3 worldPos = camera.ScreenToWorldPoint(inputPosition);
            // Starts the ray one unit in front of this object along its forward, so it hits the
            // BoxCollider.
            worldPos.z = this.transform.position.z - transform.forward.z;

            RaycastHit hit;
            if (Physics.Raycast(worldPos, transform.forward, out hit, Mathf.Infinity))
            {
                Vector3 hitPoint = hit.point;

                // Track movement delta for offsetting the content container
                if (previousWorldPosition != Vector3.zero)
                {
                    Vector3 delta = hitPoint - previousWorldPosition;

                    // The content follows the finger one to one in world y, clamped so it can't
                    // scroll past either end.
                    offset = Mathf.Clamp(offset + delta.y, 0f, offsetMax);

                    // Small jitters below 0.02 world units still move the content but don't count
                    // as scrolling, so taps on controls still work.
                    if (Mathf.Abs(delta.y) > 0.02f)
                    {
                        IsScrolling = true;
                        OnDisplaced(delta.y);
                    }
                }

                previousWorldPosition = hitPoint;
            }
        }

        private void OnScrollStarted()
        {
            // When we have started scrolling then disable gui controls temporarily
            guiManager.Disable();
        }

        private void OnScrollEnded()
        {
            guiManager.Enable();
        }

        private void OnDisplaced(float displacement)
        {
            // Called on every significant move during a drag, so any press made on a control while
            // dragging is discarded.
            guiManager.Disable();
        }

        private Vector3 GetContentPos()
        {
            return camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 1f));
        }

        private Vector3 GetInputPosition()
        {
            Vector3 inputPosition = Vector3.zero;

            // In the editor, the left mouse button takes the place of the first touch.
            if (Application.isEditor && Input.GetMouseButton(0))
            {
                // Check camera viewport
                inputPosition = Input.mousePosition;
            }
            else if (Input.touchCount > 0) // Treat as touch input
            {
                inputPosition = Input.GetTouch(0).position;
            }

            return inputPosition;
        }

        private bool IsInputWithinCamera()
        {
            Vector3 viewportPoint = camera.ScreenToViewportPoint(GetInputPosition());

            return viewportPoint.x > 0f
                   && viewportPoint.y > 0f
                   && viewportPoint.x <= 1f
                   && viewportPoint.y <= 1f;
        }
    }

}
