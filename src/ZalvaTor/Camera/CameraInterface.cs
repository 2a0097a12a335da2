/*
 * Keeps a set of camera controllers found among this object's children, keyed by CameraType, and
 * switches which one is shown. Initialize must run first: it fills the dictionary from child
 * CameraController components, hides each one, gives it a reference back to this interface, then
 * selects the ThirdPerson camera if one exists. SetCamera deactivates the previous camera before
 * activating the new one, and the enabled flag decides whether the active camera's GameObject is
 * visible. Controllers can also be added from prefabs, replacing any existing one of the same
 * type, or destroyed by type.
 */
using UnityEngine;
using System.Collections.Generic;



namespace ZalvaTor.Camera
{


    public class CameraInterface : MonoBehaviour
    {

        /// <summary>
        /// Holds one controller per type; in Initialize, a later child with the same CameraType
        /// overwrites an earlier one.
        /// </summary>
        Dictionary<CameraType, CameraController> cameraControllers;

        public Transform target;

        bool isEnabled = true;



        // ============================ INITIALIZATION ============================

        public void Initialize()
        {
            cameraControllers = new Dictionary<CameraType, CameraController>();
            foreach (Transform child in transform)
            {
                var camController = child.GetComponent<CameraController>();
                if (camController)
                {
                    // Indexer assignment instead of Add, so a duplicate type does not throw and
                    // the last child wins.
                    cameraControllers[camController.CameraType] = camController;
                    // Every found camera starts hidden until SetCamera picks it.
                    camController.gameObject.SetActive(false);
                    camController.CameraInterface = this;
                }
            }

            // Set default camera
            SetCameraByType(CameraType.ThirdPerson);
        }


        // ============================ SET CAMERA ============================

        public void SetCameraByType(CameraType cameraType)
        {
            // An unregistered type is ignored and the current camera stays active.
            if (!cameraControllers.ContainsKey(cameraType))
                return;
            SetCamera(cameraControllers[cameraType]);
        }

        public void SetCamera(CameraController camera)
        {
            // Deactivate old camera
            if (activeCamera)
            {
                activeCamera.gameObject.SetActive(false);
                activeCamera.OnCameraDeactivated();
            }
            // Activate new camera
            activeCamera = camera;
            // The new camera's GameObject follows IsEnabled, but OnCameraActivated is called even
            // when the interface is disabled.
            activeCamera.gameObject.SetActive(IsEnabled);
            activeCamera.OnCameraActivated();
        }

        public CameraController GetCameraByType(CameraType cameraType)
        {
            if (!cameraControllers.ContainsKey(cameraType))
                return null;
            return cameraControllers[cameraType];
        }


        // ============================ MODIFY CAMERAS ============================

        public T AddCameraController<T> (T camControllerPrefab) where T : CameraController
        {
            // The cast back to T holds because the instance returned is a clone of a T prefab.
            return (T)AddCameraController((CameraController)camControllerPrefab);
        }
        public CameraController AddCameraController(CameraController camControllerPrefab)
        {
            // Destroy if pre-existing camera controller of same type
            CameraType cameraType = camControllerPrefab.CameraType;
            CameraController oldCamController = GetCameraByType(cameraType);
            // The old controller is removed and its GameObject destroyed before the clone takes
            // its dictionary slot.
            if (oldCamController != null)
                DestroyCameraController(cameraType);

            // Instantiate new camera
            CameraController newCamController = (CameraController)Instantiate(camControllerPrefab, transform.position, transform.rotation);
            // Spawned at this object's pose and parented to it, so it moves with the interface.
            newCamController.transform.parent = transform;
            newCamController.CameraInterface = this;
            // Kept hidden; the caller must pass it to SetCamera to show it.
            newCamController.gameObject.SetActive(false);

            // Add camera to dictionary
            cameraControllers[newCamController.CameraType] = newCamController;
            
            return newCamController;
        }
        public void DestroyCameraController(CameraType cameraType)
        {
            if (cameraControllers.ContainsKey(cameraType))
            {
                // Remove camera
                CameraController cameraController = cameraControllers[cameraType];
                // Unity destroys objects at the end of the frame, so removing the entry first
                // stops lookups from finding it right away.
                cameraControllers.Remove(cameraType);
                // Destroy camera
                Destroy(cameraController.gameObject);
            }
        }


        // ============================ TARGET ============================

        public void SetTarget(Transform target)
        {
            this.target = target;
        }


        // ============================ ENABLED ============================
        public void SetEnabled(bool enabled)
        {
            // Stored even with no active camera, so the next SetCamera applies it.
            isEnabled = enabled;
            // Activate camera
            if (activeCamera)
                activeCamera.gameObject.SetActive(isEnabled);
        }



        bool IsEnabled 
        {
            get { return isEnabled; }
            set { SetEnabled(value); }
        }

        public Transform Target 
        {
            get { return target; }
            set { SetTarget(value); }
        }


        public CameraType CameraType 
        {
            // Reports None until a camera has been chosen.
            get { return activeCamera != null ? activeCamera.CameraType : CameraType.None; }
            set { SetCameraByType(value); }
        }

        public CameraController ActiveCamera
        {
            get { return activeCamera; }
            set { SetCamera(value); }
        }

        /// <summary>
        /// Null until the first successful SetCamera.
        /// </summary>
        CameraController activeCamera;
    }
}
