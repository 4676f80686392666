/*
 * Animator state behaviour for a still crouch. On entry it shrinks the parent CapsuleCollider
 * through characterActions. Each frame it copies the input flags, writes crouch back as true under
 * a ceiling, and clears Crouching once crouch is released with no ceiling. It also sets the bool
 * for any held direction to start crouch movement.
 */
using UnityEngine;

namespace ProjectAsteroid 
{
    public class CharacterStateCrouching : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] private CharacterActionsData characterActions;
        private CapsuleCollider collider;
        private bool moveForward, moveBack, moveRight, moveLeft, crouch,isCeiling;
        #endregion

        #region Methods

        #region Overrides
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The collider is fetched on entry and handed to ShrinkCapsuleCollider; the Idle and
            // Falling states call ResetCapsuleCollider on their entry.
            collider = animator.GetComponentInParent<CapsuleCollider>();
            characterActions.ShrinkCapsuleCollider(collider);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            // CeilingCheck writes Crouch into characterActions after VariableAssignment has
            // already copied it. ReturnIdle therefore sees the earlier crouch value and relies on
            // its own isCeiling check.
            CeilingCheck();
            ReturnIdle(animator);
            CrouchMoveStateEnter(animator);
        }
        #endregion

        private void CrouchMoveStateEnter(Animator animator)
        {
            // Only sets bools to true; clearing them is left to EnterCrouchState in the
            // crouch-moving state and to Idle's entry.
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

        private void ReturnIdle(Animator animator)
        {
            if(!crouch && ! isCeiling)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
        }


        private void CeilingCheck()
        {
            if(characterActions.IsCeiling)
            {
                characterActions.Crouch = true;
            }
        }

        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            crouch = characterActions.Crouch;
            isCeiling = characterActions.IsCeiling;            
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        #endregion
    }
}
