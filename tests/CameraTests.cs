/*
 * Checks how the scene's camera interface manages its camera rigs: which rig Initialize turns on,
 * how a rig added for a type already present replaces the old one, and how disabling the interface
 * keeps its rigs hidden. Each test works on the scene that the SceneTest base provides and builds
 * extra rigs with Rig.
 */
using UnityEngine;
using Xunit;
using ZalvaTor.Camera;

namespace ZalvaTor.Tests
{

    public class CameraTests : SceneTest
    {
        [Fact]
        public void InitializeActivatesTheThirdPersonRig()
        {
            // An interface added to a bare object, with no Initialize call, reports
            // CameraType.None.
            Assert.Equal(CameraType.None, new GameObject("Cameras").AddComponent<CameraInterface>().CameraType);

            CameraController thirdPerson = scene.Cameras.ActiveCamera;
            CameraController other = Rig(scene.Cameras.gameObject, CameraType.None);
            scene.Cameras.Initialize();

            Assert.False(other.gameObject.activeSelf);
            Assert.Same(scene.Cameras, other.CameraInterface);
            Assert.True(thirdPerson.gameObject.activeSelf);
            Assert.Equal(CameraType.ThirdPerson, scene.Cameras.CameraType);
        }

        [Fact]
        public void AddingARigOfATypeThereReplacesIt()
        {
            CameraController old = scene.Cameras.ActiveCamera;
            var prefabs = new GameObject("Prefabs");
            // Under this inactive holder the new rig's controller gets no Awake, like a prefab.
            // The rig's own active flag is still true, so the last check shows that adding it
            // switches the rig off.
            prefabs.SetActive(false);

            CameraController added = scene.Cameras.AddCameraController(Rig(prefabs, CameraType.ThirdPerson));

            // The implicit bool is false once an object is destroyed, so this shows the old
            // third-person rig was destroyed.
            Assert.False(old);
            Assert.Same(added, scene.Cameras.GetCameraByType(CameraType.ThirdPerson));
            Assert.Same(scene.Cameras.transform, added.transform.parent);
            Assert.False(added.gameObject.activeSelf);
        }

        [Fact]
        public void DisabledInterfaceKeepsItsRigsHidden()
        {
            CameraController rig = scene.Cameras.ActiveCamera;

            scene.Cameras.SetEnabled(false);
            Assert.False(rig.gameObject.activeSelf);

            scene.Cameras.SetCamera(rig);
            Assert.False(rig.gameObject.activeSelf);

            scene.Cameras.SetEnabled(true);
            Assert.True(rig.gameObject.activeSelf);
        }

        /// <summary>
        /// The parent is set before the controller is added, so under an inactive parent the
        /// controller is not activated at once.
        /// </summary>
        private static CameraController Rig(GameObject parent, CameraType cameraType)
        {
            var rig = new GameObject(cameraType.ToString());
            rig.transform.parent = parent.transform;
            var controller = rig.AddComponent<CameraController>();
            controller.CameraType = cameraType;

            return controller;
        }
    }

}
