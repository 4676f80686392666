/*
 * Animator state behaviour for the jump itself. On entry it raises the parent CapsuleCollider's
 * center, applies one upward impulse of JumpForce to the parent Rigidbody, spends one of
 * characterActions.CurrentJumps, and clears the direction bools. Each frame it reads input, pushes
 * the rigidbody with air-control impulses, sets Falling once vertical speed turns negative, and
 * sets Crouching if crouch is held. Jumping must run on entry before any update, because that is
 * where rigidbody is assigned.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateJump : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] private CharacterActionsData characterActions;
        private CapsuleCollider collider;
        private Rigidbody rigidbody;
        private CharacterController player;
        private bool moveForward, moveBack, moveRight, moveLeft, grounded, crouch;
        private float lowJumpMultiplier, airControl, jumpForce;
        #endregion

        #region Methods
        #region Overwrites
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            player = animator.GetComponentInParent<CharacterController>();
            JumpColliderAdjust(animator);
            // Runs once per entry, so each entry costs one jump from CurrentJumps. The falling
            // state re-enters jumping while CurrentJumps is above zero.
            Jumping(animator);
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
        }

        private void Jumping(Animator animator)
        {
            jumpForce = characterActions.JumpForce;
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            // An impulse changes momentum at once, so with JumpForce 5 and mass 1 the upward speed
            // rises by 5.
            rigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            characterActions.CurrentJumps--;
        }

        private void JumpColliderAdjust(Animator animator)
        {           
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Only the center's y is set, to a fixed 1.2, while x and z are kept; the Falling and
            // Idle entries call ResetCapsuleCollider.
            collider.center = new Vector3(collider.center.x, 1.2f, collider.center.z);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            grounded = false;
            JumpAirControll();
            FallingPlayer(animator);
            if (crouch)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
            }
        }

        private void FallingPlayer(Animator animator)
        {
            // Falling is set on the first update where the rigidbody moves downward, which is
            // after the jump's highest point.
            if (rigidbody.velocity.y < 0)
            {
                animator.SetBool(CharacterStateEnum.Falling.ToString(), true);
            }
        }

        private void JumpAirControll()
        {
            // Air control uses ForceMode.Impulse on every update, so the added speed per second
            // depends on frame rate. At 60 fps with airControl 0.1 and mass 1, holding forward
            // adds about 6 units/s each second.
            if (moveForward)
            {
                rigidbody.AddForce((rigidbody.transform.forward) * airControl,ForceMode.Impulse);
            }

            else if (!moveForward)
            {
                rigidbody.AddForce((rigidbody.transform.forward) * 0);
            }

            if (moveBack)
            {
                rigidbody.AddForce((-rigidbody.transform.forward) * airControl, ForceMode.Impulse);
            }

            else if (!moveBack)
            {
                rigidbody.AddForce((-rigidbody.transform.forward) * 0);
            }

            if (moveLeft)
            {
                rigidbody.AddForce((-rigidbody.transform.right) * airControl, ForceMode.Impulse);
            }
            else if (!moveLeft)
            {
                rigidbody.AddForce((-rigidbody.transform.right) * 0);
            }

            if (moveRight)
            {
                rigidbody.AddForce((rigidbody.transform.right) * airControl,ForceMode.Impulse);
            }

            else if (!moveRight)
            {
                rigidbody.AddForce((rigidbody.transform.right) * 0);
            }
        }

        private void VariableAssignment()
        {
            lowJumpMultiplier = characterActions.LowJumpMultiplier;
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            airControl = characterActions.JumpAirControl;
            grounded = characterActions.IsGrounded;
            crouch = characterActions.Crouch;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        #endregion
        #endregion
    }
}
