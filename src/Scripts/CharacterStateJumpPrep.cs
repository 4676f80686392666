/*
 * Animator state behaviour that waits before a jump. Each frame it copies the jump and grounded
 * flags from characterActions. When jump is pressed while grounded, it sets Jumping and Grounded
 * so the animator can move on to the jump state.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateJumpPrep : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] CharacterActionsData characterActions;
        private bool jump, grounded;
        #endregion

        #region Methods

        #region Overwrites
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            JumpEnterState(animator);
        }
        #endregion

        private void JumpEnterState(Animator animator)
        {          
            // Nothing clears these bools in this state; Idle's entry clears Jumping, and the jump
            // and falling states manage it afterwards.
            if(jump && characterActions.IsGrounded)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }

        private void VariableAssignment()
        {
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        #endregion
    }
}
