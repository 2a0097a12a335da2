/*
 * Shows a row of sprite slots, one child SpriteRenderer per segment, and keeps ActiveSlots equal
 * to Segments by enabling or disabling slots. Slots are only ever added, never removed. Lowering
 * Segments disables the last slots, and raising it re-enables them before creating new ones. Child
 * alignment is refreshed only when the count actually changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.Gui.Components
{

    [RequireComponent(typeof (SpriteRenderer))]
    public class SegmentedBar : GuiComponent
    {
        [SerializeField] private Sprite sprite;

        private int uiLayer;

        [SerializeField] private int segments = 0;

        public Sprite Sprite
        {
            get { return sprite; }
            set { SetSprite(value); }
        }

        public List<SpriteRenderer> Slots { get; private set; }
        public int ActiveSlots { get; private set; }

        public int Segments
        {
            get { return segments; }
            set
            {
                // Negative values become 0, so UpdateSegments never gets a negative target.
                segments = Mathf.Clamp(value, 0, int.MaxValue);
                UpdateSegments();
            }
        }

        protected override void AwakeComponent()
        {
            Slots = new List<SpriteRenderer>();
            ActiveSlots = 0;
            uiLayer = LayerMask.NameToLayer("UI");

            // Slots was just rebuilt empty, so any children already on the object would not be
            // among the tracked slots.
            if (transform.childCount != 0)
            {
                DestroyChildren();
            }

            initialized = true;

            UpdateSegments();
        }

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            UpdateSegments();
            base.Refresh();
        }

        [ContextMenu("Reset")]
        private void Reset()
        {
            AwakeComponent();
            Refresh();
        }

        public virtual void UpdateSegments()
        {
            if (!initialized)
            {
                SafeInitialize();
            }

            // Example: segments 5 with ActiveSlots 2 gives diff 3. Indices 2, 3 and 4 are enabled,
            // creating any that Slots does not yet hold, and ActiveSlots ends at 5.
            int diff = segments - ActiveSlots;

            if (diff > 0)
            {
                int startIndex = ActiveSlots;
                for (int i = startIndex; i < startIndex + diff; i++)
                {
                    if (i >= Slots.Count)
                    {
                        Slots.Add(CreateSlot());
                    }
                    SetSlotActive(i, true);
                }
            }
            else if (diff < 0)
            {
                // Example: segments 2 with ActiveSlots 5 gives diff -3, so i runs 4, 3, 2 and
                // ActiveSlots drops to 2. Disabled renderers stay in Slots for reuse.
                int startIndex = ActiveSlots - 1; // index from 0
                for (int i = startIndex; i > startIndex + diff; i--)
                {
                    SetSlotActive(i, false);
                }
            }

            if (diff != 0)
            {
                UpdateChildrenAligment();
            }
        }

        private SpriteRenderer CreateSlot()
        {
            // Named by Slots.Count before the Add, so the name equals the slot's index; the third
            // slot is named 2.
            var go = new GameObject(Slots.Count.ToString());
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = uiLayer;

            var slot = go.AddComponent<SpriteRenderer>();
            slot.sprite = sprite;

            return slot;
        }

        private void SetSlotActive(int index, bool active)
        {
            Slots[index].enabled = active;
            ActiveSlots = active ? ActiveSlots + 1 : ActiveSlots - 1;
        }

        public void SetSprite(Sprite sprite)
        {
            // Stored first so slots that CreateSlot makes later also get the new sprite.
            this.sprite = sprite;

            // Slots might not exist yet, if our custom setup has been called
            // after creating the game object. Then the user can modify the variables
            // inside the editor beforing going into playmode.
            if (Slots != null)
            {
                for (int i = 0; i < Slots.Count; i++)
                {
                    Slots[i].sprite = this.sprite;
                }
            }
        }
    }

}
