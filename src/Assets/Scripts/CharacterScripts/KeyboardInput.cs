/*
 * Turns keyboard and mouse-button state into flags on the shared CharacterActionsData asset once
 * per frame. Movement and crouch follow whether keys are held, while jump and dodge are true only
 * on the frame the key goes down. The fire flag stays on from press to release.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class KeyboardInput : MonoBehaviour
    {
        [SerializeField]
        private CharacterActionsData actionsData;

        private void Update()
        {
            KeyBoardMovementInput();

            MovementActions();
        }

        private void MovementActions()
        {
            // GetKeyDown makes Jump true for exactly one frame per press; holding Space does not
            // repeat it, and Dodge works the same way.
            if(Input.GetKeyDown(KeyCode.Space))
            {
                actionsData.Jump = true;
            }
            else
            {
                actionsData.Jump = false;
            }


            if(Input.GetKey(KeyCode.C))
            {
                actionsData.Crouch = true;
            }
            else
            {
                actionsData.Crouch = false;
            }


            if(Input.GetKeyDown(KeyCode.LeftShift))
            {
                actionsData.Dodge = true;
            }
            else
            {
                actionsData.Dodge = false;
            }

        }

        private void KeyBoardMovementInput()
        {
            if(Input.GetKey(KeyCode.W))
            {
                actionsData.MoveForward = true;
            }
            else
            {
                actionsData.MoveForward = false;
            }

            if(Input.GetKey(KeyCode.S))
            {
                actionsData.MoveBack = true;
            }
            else
            {
                actionsData.MoveBack = false;
            }

            if(Input.GetKey(KeyCode.D))
            {
                actionsData.MoveRight = true;
            }
            else
            {
                actionsData.MoveRight = false;
            }

            if(Input.GetKey(KeyCode.A))
            {
                actionsData.MoveLeft = true;
            }
            else
            {
                actionsData.MoveLeft = false;
            }


            // Opposing keys cancel: holding W and S together clears both flags, so no forward or
            // back input is seen. A with D does the same sideways.
            if(Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.S))
            {
                actionsData.MoveForward = false;
                actionsData.MoveBack = false;
            }
            if(Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.A))
            {
                actionsData.MoveLeft = false;
                actionsData.MoveRight = false;
            }


            // Nothing clears FireEnergy each frame. It turns on at the press and off only on the
            // release frame, so it stays true while Fire1 is held.
            if(Input.GetButtonDown("Fire1"))
            {
                actionsData.FireEnergy = true;
            }
            else if(Input.GetButtonUp("Fire1"))
            {
                actionsData.FireEnergy = false;
            }
        }
    }
}
