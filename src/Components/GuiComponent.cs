using UnityEngine;

namespace ZalvaTor.Gui.Components
{

    /// <summary>
    /// Base of the GUI controls that GuiManager hit-tests and presses.
    /// </summary>
    public class GuiComponent : MonoBehaviour
    {
        /// <summary>
        /// Viewport point that the component is anchored at.
        /// </summary>
        public Vector3 screenPosition;

        protected bool initialized;

        public Bounds Bounds { get; private set; }
        public bool IsDown { get; private set; }

        private void Awake()
        {
            if (!initialized)
            {
                SafeInitialize();
            }
        }

        private void Update()
        {
            UpdateComponent();
        }

        protected void SafeInitialize()
        {
            AwakeComponent();
            initialized = true;
        }

        protected virtual void AwakeComponent()
        {
        }

        protected virtual void UpdateComponent()
        {
        }

        /// <summary>
        /// Recomputes Bounds from the position, the enabled renderers and the colliders of this
        /// component and its children.
        /// </summary>
        public virtual void Refresh()
        {
            var bounds = new Bounds(transform.position, Vector3.zero);

            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                if (renderer.enabled)
                {
                    bounds.Encapsulate(renderer.bounds);
                }
            }

            foreach (BoxCollider boxCollider in GetComponentsInChildren<BoxCollider>())
            {
                bounds.Encapsulate(boxCollider.bounds);
            }

            Bounds = bounds;
        }

        public virtual void PressDown(Vector3 position)
        {
            IsDown = true;
        }

        public virtual void UpdatePressedDown(Vector3 position)
        {
        }

        public virtual void PressUp(Vector3 position)
        {
            IsDown = false;
        }

        protected void DestroyChildren()
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Lays the children out in a row along x from the origin, each one its renderer's width after
        /// the one before.
        /// </summary>
        protected void UpdateChildrenAligment()
        {
            float x = 0f;

            foreach (Transform child in transform)
            {
                child.localPosition = new Vector3(x, 0f, 0f);

                var renderer = child.GetComponent<Renderer>();
                if (renderer != null)
                {
                    x += renderer.bounds.size.x;
                }
            }
        }
    }

}
