/*
 * Animator state behaviour for falling. On entry it restores the parent CapsuleCollider and clears
 * the movement and Jumping bools. Each frame it reads the flags from characterActions and adds
 * extra downward velocity while descending. It sets Jumping again when jump is pressed with jumps
 * left, sets Landing once grounded, and applies air-control forces along the rigidbody's local
 * axes.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateFalling : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] private CharacterActionsData characterActions;
        private CapsuleCollider collider;
        private Rigidbody rigidbody;
        private bool moveForward, moveBack, moveRight, moveLeft, grounded,jump;
        private float airControl, jumpForce, fallMultiplier;
        #endregion

        #region Methods

        #region Overwrites
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            collider = animator.GetComponentInParent<CapsuleCollider>();
            characterActions.ResetCapsuleCollider(collider);
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            // Clearing Jumping here means only UsedForMultipleJumps can set it again while
            // falling.
            animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            // VariableAssignment must run first, because the later steps read only its copies,
            // apart from CurrentJumps.
            ApplyFallGravity();
            UsedForMultipleJumps(animator);
            Landing(animator);
            JumpAirControl();
        }
        #endregion

        private void JumpAirControl()
        {
            if (moveForward)
            {
                // AddForce defaults to ForceMode.Force, so air control here is a continuous force,
                // unlike the impulses used in the jump state.
                rigidbody.AddForce(rigidbody.transform.forward * airControl);
            }
            if (moveBack)
            {
                rigidbody.AddForce(-rigidbody.transform.forward * airControl);
            }
            if (moveLeft)
            {
                rigidbody.AddForce(-rigidbody.transform.right * airControl);
            }
            if (moveRight)
            {
                rigidbody.AddForce(rigidbody.transform.right * airControl);
            }
        }

        private void Landing(Animator animator)
        {
            if (grounded)
            {
                animator.SetBool(CharacterStateEnum.Landing.ToString(), true);
            }
        }

        private void UsedForMultipleJumps(Animator animator)
        {
            // An extra jump needs jump input and CurrentJumps above zero. The jump state
            // decrements CurrentJumps on entry, and the landing state refills it.
            if (jump && characterActions.CurrentJumps > 0)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
            }

            else if (!jump)
            {
                // Releasing jump clears Jumping, while jump held with no jumps left leaves the
                // bool as it was.
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
            }
        }

        private void ApplyFallGravity()
        {
            // Only while the character moves down, the velocity gains gravity times
            // (fallMultiplier - 1) per second, so total gravity becomes fallMultiplier times
            // normal. With gravity -9.81 and a multiplier of 2.5, the extra is -14.715 per second.
            if (rigidbody.velocity.y < 0)
            {
                rigidbody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
            }
        }

        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            airControl = characterActions.JumpAirControl;
            fallMultiplier = characterActions.FallMultiplier;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {        
        }
        #endregion
    }
}
