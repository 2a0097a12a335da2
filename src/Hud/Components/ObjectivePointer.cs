using ZalvaTor.Core.Managers;
using ZalvaTor.Gui.Components;
using UnityEngine;

namespace ZalvaTor.Gui.Hud.Components
{

    public class ObjectivePointer : GuiComponent
    {
        public Transform target;
        public float rotationSpeed = 5f;

        /// <summary>
        /// With no target, the pointer eases back to the identity rotation.
        /// </summary>
        protected override void UpdateComponent()
        {
            if (target != null)
            {
                UpdateRotation();
            }
            else
            {
                SetRotation(Quaternion.identity);
            }
        }

        private void SetRotation(Quaternion rotation)
        {
            // Framerate-scaled easing. With rotationSpeed 5 at 60 fps, it closes about 8% of the
            // gap each frame.
            Quaternion newRotation = Quaternion.Slerp(transform.rotation, rotation,
                Time.deltaTime*rotationSpeed);
            transform.rotation = newRotation;
        }

        private void UpdateRotation()
        {
            var worldManager = Manager<WorldManager>.Instance;

            if (worldManager.MainPlayer == null)
            {
                return;
            }

            var player = worldManager.MainPlayer;
            UnityEngine.Camera camera = UnityEngine.Camera.main;

            // Set the pointer origo to the ViewportPoint. Some games might have the 
            // ViewportPoint be the player, others might have the gui locked to one constant
            // place. This will be different depending on how the camera is locked.
            Vector3 cameraOrigo = camera.ViewportToWorldPoint(screenPosition);

            // Setup the destination position to the node
            // --
            // Lock the height
            Vector3 position = player.GetTransform().position;
            // Flattening the player to the camera anchor's height keeps the direction horizontal
            // to the target only when the target sits at that height too.
            position.y = cameraOrigo.y;

            // Pointer towards player (sort of like a raycast from origo of pointer to origo of player)
            // then setup pointer to face or point on the ground the direction of the position of the
            // node from the player positon
            Vector3 nodeDirection = target.position - position;
            // A zero direction (player exactly on the target) gives a degenerate look rotation.
            Quaternion lookRotation = Quaternion.LookRotation(nodeDirection);

            Vector3 cameraEuler = camera.transform.localRotation.eulerAngles;
            // Only the camera's yaw and roll are cancelled, so the pointer turns with the view
            // heading but not its pitch.
            cameraEuler.x = 0f;
            Quaternion cameraRot = Quaternion.Euler(cameraEuler);


            Quaternion cameraInverse = Quaternion.Inverse(cameraRot);
            Quaternion rotation = cameraInverse*lookRotation;

            SetRotation(rotation);
        }
    }

}
