/*
 * Turns mouse movement into a yaw and a clamped pitch that set the rotation of an orbit target,
 * and keeps this camera aimed at that target every frame. Yaw and pitch build up across frames in
 * mouseX and mouseY. The clamp limits and the player turn rate are copied from the shared
 * CharacterActionsData asset once in Start, while RotationSpeed and the move flags are read live.
 * The player body turns toward the camera yaw only while a move flag is set.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterCameraController : MonoBehaviour
    {
        [SerializeField]
        private CharacterActionsData characterActions;

        public Transform target;
        public Transform player;

        private float mouseX;
        private float mouseY;

        private float yAxisPosClamp;
        private float yAxisNegClamp;

        private float playerSpeedRotation;


        void Start()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

            VariableAssignment();


        }

        private void VariableAssignment()
        {
            yAxisPosClamp = characterActions.CameraYAxisPositiveClamp;
            yAxisNegClamp = characterActions.CameraYAxisNegativeClamp;
            playerSpeedRotation = characterActions.PlayerSpeedRotation;
        }
        // Update is called once per frame
        void Update()
        {
            MouseXYGets();

            // Pitch is clamped after it builds up, so it can't drift past the limits; with limits
            // -30 and 60, a value of -45 becomes -30. Yaw is never clamped.
            mouseY = Mathf.Clamp(mouseY, yAxisNegClamp, yAxisPosClamp);

            CameraAndPlayerRotate();

        }

        private void CameraAndPlayerRotate()
        {
            if(characterActions.MoveForward == true || characterActions.MoveBack == true || characterActions.MoveRight == true || characterActions.MoveLeft == true)
            {
                transform.LookAt(target);

                target.rotation = Quaternion.Euler(mouseY, mouseX, 0);

                Quaternion newPlayRotate = Quaternion.Euler(0, mouseX, 0);

                // Slerp clamps its fraction to 1. With PlayerSpeedRotation 10 at 60 fps the
                // fraction is about 0.17, so the body covers about a sixth of the remaining yaw
                // each frame.
                player.rotation = Quaternion.Slerp(player.rotation, newPlayRotate, playerSpeedRotation * Time.deltaTime);
            }
            else
            {
                transform.LookAt(target);
                target.rotation = Quaternion.Euler(mouseY, mouseX, 0);
            }

           


        }
        private void MouseXYGets()
        {
            mouseX += Input.GetAxis("Mouse X") * characterActions.RotationSpeed;
            mouseY -= Input.GetAxis("Mouse Y") * characterActions.RotationSpeed;
        }

        
    }
}
