using UnityEngine;



namespace ZalvaTor.Camera
{


    /// <summary>
    /// Base of a camera rig that a CameraInterface switches on and off.
    /// </summary>
    public class CameraController : MonoBehaviour
    {

        [SerializeField] CameraType cameraType;

        public CameraType CameraType
        {
            get { return cameraType; }
            set { cameraType = value; }
        }

        public CameraInterface CameraInterface { get; set; }

        public virtual void OnCameraActivated()
        {
        }

        public virtual void OnCameraDeactivated()
        {
        }
    }
}
