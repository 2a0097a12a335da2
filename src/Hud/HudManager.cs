/*
 * Builds the HUD on awake by instantiating each prefab in HudParts under a Hud child of the Gui
 * transform, keeping one instance per concrete type. Static getters then look parts up by exact
 * type. SetHudEnabled hides or shows all parts at once through their shared parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalvaTor.Core;
using ZalvaTor.Core.Managers;
using ZalvaTor.Gui.Hud.Parts;
using UnityEngine;

namespace ZalvaTor.Gui.Hud
{

    public class HudManager : Manager<HudManager>
    {
        public List<HudPart> HudParts = new List<HudPart>();
        private Dictionary<Type, HudPart> hudParts = new Dictionary<Type, HudPart>();

        public Transform HudTransform { get; protected set; }

        protected override void AwakeManager()
        {
            // Local z is set to 5 before any part is created, so every part instantiated below
            // starts at that depth.
            HudTransform = VerifyTransformChild(CoreTransforms.Gui, "Hud");
            Vector3 localPosition = HudTransform.localPosition;
            localPosition.z = 5f;
            HudTransform.localPosition = localPosition;

            LoadHuds();
        }

        private void LoadHuds()
        {
            hudParts = new Dictionary<Type, HudPart>();

            foreach (HudPart part in HudParts)
            {
                AddHudPartByPrefab(part);
            }
        }


        public T AddHudPartByPrefab<T>(T prefab)
            where T : HudPart
        {
            // Duplicates are checked under the prefab's runtime type, the key the part is stored
            // under. From LoadHuds, T is HudPart.
            if (hudParts.ContainsKey(prefab.GetType()))
            {
                // A second prefab of an already stored type yields null and creates no new
                // instance.
                return null;
            }

            var part =
                (T) Instantiate(prefab,
                    HudTransform.position,
                    HudTransform.rotation);

            part.transform.parent = HudTransform;

            hudParts[prefab.GetType()] = part;

            return part;
        }

        public static T GetHudPart<T>()
            where T : HudPart
        {
            if (Instance == null)
            {
                return null;
            }

            if (Instance.hudParts.ContainsKey(typeof (T)))
            {
                // Lookup uses the exact type, so GetHudPart<HudPart>() does not find a
                // MainHudPart.
                return (T) Instance.hudParts[typeof (T)];
            }

            return null;
        }

        public static HudPart GetHudPart(Type type)
        {
            if (Instance.hudParts.ContainsKey(type))
            {
                return Instance.hudParts[type];
            }

            return null;
        }

        public static HudPart[] GetHudParts()
        {
            // ToArray returns a new array, so changing it does not alter the stored parts.
            return Instance.hudParts.Values.ToArray();
        }

        public void SetHudEnabled(bool enabled)
        {
            HudTransform.gameObject.SetActive(enabled);
        }
    }

}
