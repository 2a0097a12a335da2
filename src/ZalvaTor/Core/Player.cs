using UnityEngine;

namespace ZalvaTor.Core
{

    /// <summary>
    /// The player that WorldManager holds.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public Transform GetTransform()
        {
            return transform;
        }
    }

}
