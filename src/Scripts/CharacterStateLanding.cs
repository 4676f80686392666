/*
 * Animator state behaviour for touching down. On entry it clears Falling and refills
 * characterActions.CurrentJumps to MaxJumps. Each frame it clears Landing, then sets bools for
 * held directions and for grounded from characterActions.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateLanding : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] private CharacterActionsData characterActions;
        private Rigidbody rigidbody;
        private bool moveForward, moveBack, moveRight, moveLeft, grounded;
        #endregion

        #region Methods
        #region Overrides
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(CharacterStateEnum.Falling.ToString(), false);
            // Refilling here restores the jumps spent by the jump state, so the falling state can
            // allow extra jumps again.
            characterActions.CurrentJumps = characterActions.MaxJumps;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Landing is cleared on every update, so it stays true only until the first frame in
            // this state.
            animator.SetBool(CharacterStateEnum.Landing.ToString(), false);
            VariableAssignment();
            EnterMovementSate(animator);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {        
        }
        #endregion

        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            grounded = characterActions.IsGrounded;
        }

        private void EnterMovementSate(Animator animator)
        {
            if (moveForward == true)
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
            // Grounded is only ever set to true here; nothing in this state clears it.
            if (grounded == true)
            {
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }
        #endregion
    }
}
