using UnityEngine;


namespace ProjectAsteroid{
    /// <summary>
    /// On entry this shrinks the capsule, then pushes the player forward until the copied timer
    /// runs out.
    /// </summary>
    public class CharacterStateSlide : StateMachineBehaviour
    {
        [SerializeField] CharacterActionsData characterActions;
        [SerializeField] CharacterAbilities characterAbilities;

        CapsuleCollider collider;
        Rigidbody rigidbody;

        float sliderActionTimer;
        float slideForce;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SlidingColliderAdjust(animator);
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            // The timer is copied so the countdown never changes the CharacterAbilities value.
            VariableAssignment();
        }

        //Sliding collider adjustments
        private void SlidingColliderAdjust(Animator animator){
            collider = animator.GetComponentInParent<CapsuleCollider>();
            characterActions.ShrinkCapsuleCollider(collider);
        }

        private void VariableAssignment(){
            //variable assignment
            sliderActionTimer = characterAbilities.SliderActionTimer;
            slideForce = characterAbilities.SlideForce;
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SlidingAbility(animator);
        }

        private void SlidingAbility(Animator animator){
            if (sliderActionTimer > 0f)
            {
                // Scaling by deltaTime makes the total push about SlideForce × SliderActionTimer
                // at any frame rate, e.g. 10 × 0.5 = 5. The last frame can take the timer slightly
                // below zero.
                rigidbody.AddForce(this.rigidbody.transform.forward * slideForce * Time.deltaTime, ForceMode.Impulse);
                sliderActionTimer -= Time.deltaTime;
            }  

            // Runs every frame, even after the timer ends, so Crouching stays set while in this
            // state.
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);

        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            sliderActionTimer = characterAbilities.SliderActionTimer;
        }
    }
}
