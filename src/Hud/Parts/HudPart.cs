/*
 * Base type for the HUD elements that HudManager instantiates and looks up by concrete type.
 */
using UnityEngine;

namespace ZalvaTor.Gui.Hud.Parts
{

    public class HudPart : MonoBehaviour
    {
    }

}
