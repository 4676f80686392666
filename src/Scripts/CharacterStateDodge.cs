/*
 * Animator state behaviour for a dash. On entry it caches the parent CharacterController and
 * Rigidbody and takes a snapshot of dodge force, dodge duration and direction flags from
 * characterActions. Each frame it pushes the rigidbody along the active directions until the timer
 * runs out, and it spawns an EffectDash copy at the character that is destroyed shortly after. On
 * exit it clears the Dodge bool and reloads the timer.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateDodge : StateMachineBehaviour
    {
        #region Fields
        [SerializeField] private CharacterActionsData characterActions;
        private Rigidbody rigidbody;
        private CharacterController player;
        [SerializeField] private GameObject EffectDash;
        private GameObject ghostObject;
        private bool moveForward, moveBack, moveRight, moveLeft;
        private float dodgeActionTimer, dodgeForce;
        #endregion

        #region Methods

        #region Overrides
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            player = animator.GetComponentInParent<CharacterController>();
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            // Force, timer and the forward and back flags are read once here, so later input
            // changes do not alter those during the dodge.
            VariableAssignmen();
        }

        /// <summary>
        /// Each active direction adds an impulse and also subtracts deltaTime from the one shared
        /// timer, so two directions drain it twice as fast. A 0.3 s timer with forward and left
        /// held at 0.05 s frames lasts about 3 frames.
        /// </summary>
        private void DodgeInDirection()
        {
            if (moveForward)
            {
                if (dodgeActionTimer > 0)
                {
                    // The impulse is scaled by deltaTime, and its direction comes from the
                    // CharacterController's transform rather than the rigidbody's.
                    rigidbody.AddForce(player.transform.forward * dodgeForce * Time.deltaTime, ForceMode.Impulse);
                    dodgeActionTimer -= Time.deltaTime;
                }
            }

            if (moveBack)
            {
                if (dodgeActionTimer > 0)
                {
                    rigidbody.AddForce(-player.transform.forward * dodgeForce * Time.deltaTime, ForceMode.Impulse);
                    dodgeActionTimer -= Time.deltaTime;
                }

            }


            // The sideways checks read characterActions live each frame instead of the flags
            // captured on entry.
            if (characterActions.MoveLeft)
            {
                if (dodgeActionTimer > 0)
                {
                    rigidbody.AddForce(-player.transform.right * dodgeForce * Time.deltaTime, ForceMode.Impulse);
                    dodgeActionTimer -= Time.deltaTime;
                }
            }

            if (characterActions.MoveRight)
            {
                if (dodgeActionTimer > 0)
                {
                    rigidbody.AddForce(player.transform.right * dodgeForce * Time.deltaTime, ForceMode.Impulse);
                    dodgeActionTimer -= Time.deltaTime;
                }
            }
        }


        private void VariableAssignmen()
        {
            dodgeForce = characterActions.DodgeForce;
            dodgeActionTimer = characterActions.DodgeActionTimer;
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveLeft;
            moveLeft = characterActions.MoveRight;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            DodgeInDirection();
            // A new EffectDash instance is created on every update and destroyed 0.2 s later, so
            // copies appear along the character's path.
            ghostObject = Instantiate(EffectDash, player.transform.position, player.transform.rotation);
            Destroy(ghostObject, .2f);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(CharacterStateEnum.Dodge.ToString(), false);
            // Resets the timer to the configured duration from characterActions.
            dodgeActionTimer = characterActions.DodgeActionTimer;
        }
        #endregion
        #endregion
    }
}
