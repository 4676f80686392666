/*
 * Animator state behaviour for standing still. On entry it restores the parent CapsuleCollider and
 * clears every movement, jump, landing, crouch and dodge bool, so transitions start from a known
 * set. Each frame it copies the input flags from characterActions and sets bools for held
 * directions, for crouch, and for a jump while grounded.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateIdle : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] CharacterActionsData characterActions;
        private CapsuleCollider collider;
        private bool moveForward, moveBack, moveRight, moveLeft, jump, grounded, crouch;
        #endregion

        #region Methods
        #region Override
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {   
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Resetting here undoes the shrink applied by the crouching state once the character
            // is back to idle.
            characterActions.ResetCapsuleCollider(collider);
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
            animator.SetBool(CharacterStateEnum.Landing.ToString(), false);
            animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            animator.SetBool(CharacterStateEnum.Dodge.ToString(), false);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            // Both methods only set bools to true; clearing them happens on entry to this state
            // and in the other states.
            EnterMovementSate(animator);
            MovementAbilities(animator);
        }
        #endregion

        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
            crouch = characterActions.Crouch;
        }

        private void EnterMovementSate(Animator animator)
        {
            if(moveForward == true)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
            }
            if (moveBack == true)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
            }
            if (moveRight == true)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), true);
            }
            if (moveLeft == true)
            {
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), true);
            }
        }

        private void MovementAbilities(Animator animator)
        {
            if (crouch)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);            
            }
            // The jump is triggered by holding Space, read directly through Input.GetKey, and only
            // when the grounded flag copied from characterActions is true.
            if (Input.GetKey(KeyCode.Space) && grounded)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
                // Grounded is set true together with Jumping, as the jump-prep state also does.
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        #endregion
    }
}
