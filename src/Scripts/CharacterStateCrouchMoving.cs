/*
 * Animator state behaviour for moving while crouched. Every frame it copies the input flags and
 * crouch speed from characterActions and keeps crouch on under a ceiling. It then moves the parent
 * CharacterController's transform along its local axes and sets the animator's Move* and Crouching
 * bools, which decide whether the state machine stays or leaves. The steps run in a fixed order,
 * so every direction method sees the same flags for the frame, and a later method can overwrite a
 * bool set by an earlier one. Sideways movement only happens when neither forward nor back is
 * held.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateCrouchMoving : StateMachineBehaviour
    {
        #region Fields
        /// <summary>
        /// Source of the input flags, crouch speed and ceiling flag, assigned in the inspector;
        /// every update reads it.
        /// </summary>
        [SerializeField] private CharacterActionsData  characterActions;
        [SerializeField] private CharacterController player;
        /// <summary>
        /// Per-frame copies of the characterActions flags, refreshed by VariableAssignment at the
        /// start of each update.
        /// </summary>
        private bool moveForward, moveBack, moveRight, moveLeft, crouch;
        private float crouchMoveSpeed;
        #endregion

        #region Methods

        #region Overrides
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Looks for a CharacterController on the animator's object or its parents; only its
            // transform is used, to translate the character.
            player = animator.GetComponentInParent<CharacterController>();
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            EnterCrouchState(animator);
            // CheckCeiling runs after EnterCrouchState, so a crouch forced by a ceiling affects
            // only the four move methods in this frame, not the still-crouch check.
            CheckCeiling();
            CrouchMoveForward(animator);
            CrouchMoveBack(animator);
            CrouchMoveRight(animator);
            CrouchMoveLeft(animator);
        }
        #endregion

        private void CrouchMoveLeft(Animator animator)
        {
            // Strafing is skipped while forward or back is held, so diagonal input moves only
            // along the forward axis.
            if (moveLeft && crouch && !moveForward && !moveBack)
            {
                // Translate works in local space by default, so -Vector3.right is the character's
                // left. Scaling by deltaTime makes the speed per second: speed 2 at 0.02 s per
                // frame moves 0.04 units.
                player.transform.Translate(-Vector3.right * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            }
            else if(!moveLeft && !crouch)
            {
                // Both the key and crouch are released, so Crouching and MoveLeft are cleared to
                // let the animator leave crouch movement.
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveLeft && !crouch && !moveForward && !moveBack)
            {
                // Left is held without crouch, so MoveLeft stays set and Crouching and the other
                // directions are cleared, letting the animator switch to standing left movement.
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            }
        }

        private void CrouchMoveRight(Animator animator)
        {
            if (moveRight && crouch && !moveForward && !moveBack)
            {
                player.transform.Translate(Vector3.right * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (!moveRight && !crouch)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveRight && !crouch && !moveForward && !moveBack)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
        }

        private void CrouchMoveBack(Animator animator)
        {
            // Unlike the sideways methods, back movement is not gated on left or right input.
            if (moveBack && crouch)
            {
                player.transform.Translate(-Vector3.forward * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (!moveBack && !crouch)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveBack)
            {
                // Reached only when back is held with crouch off, because the first branch already
                // took the crouched case.
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
        }

        private void CrouchMoveForward(Animator animator)
        {
            if (moveForward && crouch)
            {
                player.transform.Translate(Vector3.forward * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (!moveForward && !crouch)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveForward)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
        }


        private void CheckCeiling()
        {
            // Keeps the local crouch flag true under a ceiling even if the crouch input is
            // released, so the move methods do not stand the character up there.
            if (characterActions.IsCeiling)
            {
                crouch = true;
            }
        }

        private void EnterCrouchState(Animator animator)
        {
            // Crouch is held with no direction, so Crouching is set and every direction is
            // cleared, returning the animator to the still-crouch state.
            if (!moveForward && !moveBack && !moveRight && !moveLeft && crouch == true)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);

            }
        }

        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            crouch = characterActions.Crouch;
            crouchMoveSpeed = characterActions.CrouchMoveSpeed;
        }

        /// <summary>
        /// Leaves the animator bools as the last update set them.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {   
        }
        #endregion
    }
}
