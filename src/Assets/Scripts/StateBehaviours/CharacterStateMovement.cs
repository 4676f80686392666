/*
 * Drives grounded movement from inside an Animator state. While the state is active, each frame
 * copies input flags and speed from the shared CharacterActionsData and CharacterAbilities assets,
 * moves the player's transform directly, and sets Animator bools named after CharacterStateEnum
 * values for direction, crouch, dodge, jump and grounding. OnStateEnter must resolve the player
 * before the first update. The update steps run in a fixed order, so later steps overwrite bools
 * set by earlier ones in the same frame.
 */
using UnityEngine;

namespace ProjectAsteroid{
    public class CharacterStateMovement : StateMachineBehaviour
    {
        /// <summary>
        /// Assets assigned in the Inspector: the per-frame input flags and speed come from
        /// characterActions, and the slide unlock comes from abilities.
        /// </summary>
        [SerializeField] CharacterActionsData characterActions;
        [SerializeField] CharacterAbilities abilities;

        CapsuleCollider collider;
        CharacterController player;

        /// <summary>
        /// Snapshot of the asset values, refreshed by VariableAssignment at the start of every
        /// OnStateUpdate so that all later steps read the same set.
        /// </summary>
        bool moveForward;
        bool moveBack;
        bool moveRight;
        bool moveLeft;
        bool crouch;
        bool grounded;
        bool jump;
        bool slideUnlocked;
        bool dodge;

        float movementSpeed;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // GetComponentInParent searches the animator's own GameObject first and then its
            // ancestors; DirectionMovement translates this reference, so it must be set here
            // before any update.
            this.player = animator.GetComponentInParent<CharacterController>();
            this.collider = animator.GetComponentInParent<CapsuleCollider>();
        }
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();

            DirectionMovement(animator);

            MovementAbilities(animator);

            MovmentJumping(animator);

            GroundedFalseSet(animator);
        }

        /// <summary>
        /// Only ever clears Grounded; it is set to true only in MovmentJumping, when a jump starts
        /// while grounded.
        /// </summary>
        private void GroundedFalseSet(Animator animator){
            if(!grounded){
              animator.SetBool(CharacterStateEnum.Grounded.ToString(), false);   
            }
        }

        /// <summary>
        /// Must run before the other steps, because they read these fields rather than the assets.
        /// </summary>
        private void VariableAssignment(){
            //variable assignment
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            movementSpeed = characterActions.MoveSpeed;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
            crouch = characterActions.Crouch;
            slideUnlocked = abilities.SlideUnlocked;
            dodge = characterActions.Dodge;
        }

        /// <summary>
        /// Translate works in the player's local space, so directions follow its facing; distance
        /// per frame is movementSpeed times Time.deltaTime, e.g. speed 5 at 0.02 s gives 0.1 units.
        /// </summary>
        private void DirectionMovement(Animator animator){
            //If there is no directional movement, clear all direction flags
                if (!moveForward && !moveBack && !moveRight && !moveLeft){
            
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }else{
                //Straight Line Movement
                if (moveForward && !moveLeft && !moveRight){
                
                // The straight branches test only the perpendicular keys, so opposite keys both
                // pass: forward with back runs this branch and the back branch, the two moves
                // cancel, and between them all four direction bools end false. Each straight
                // branch clears the other directions but leaves its own bool as it was.
                this.player.transform.Translate(Vector3.forward * this.movementSpeed * Time.deltaTime); 
                 
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
                    
                if(moveBack && !moveLeft && !moveRight){
                    
                    this.player.transform.Translate(Vector3.back * movementSpeed * Time.deltaTime);

                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                }
                
                if(moveRight && !moveForward && !moveBack){

                    this.player.transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);       

                    animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                }
                
                if(moveLeft && !moveForward && !moveBack){

                     this.player.transform.Translate(Vector3.left * movementSpeed * Time.deltaTime);
                                                 
                    animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                }
                
            
                //Diagonal Movement
                if(moveForward && moveLeft){
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                    animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);     
                    // Rotating forward by 315 degrees about Y gives (-0.707, 0, 0.707), a unit
                    // forward-left vector, so diagonal speed equals straight speed; 45, 225 and
                    // 135 below give forward-right, back-left and back-right. Diagonals report
                    // only MoveForward or MoveBack to the animator.
                    this.player.transform.Translate(Quaternion.Euler(0, 315, 0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
                    
                }
                
                // The cases are not exclusive: forward, left and right held together skip every
                // straight branch but run both forward diagonals, whose vectors sum to (0, 0,
                // 1.414), so the player moves forward at about 1.41 times the speed.
                if(moveForward && moveRight){
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                    animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                    this.player.transform.Translate(Quaternion.Euler(0,45,0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
                }
                
                if(moveBack && moveLeft){
                    
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false); 

                    this.player.transform.Translate(Quaternion.Euler(0,225,0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
                }
                
                if(moveBack && moveRight){

                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                    animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                    animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);

                    this.player.transform.Translate(Quaternion.Euler(0,135,0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
                }

            }
        }

        private void MovmentJumping(Animator animator){
            // A jump needs at least one direction held, the asset's grounded flag, and the Space
            // key read straight from Input; while Space stays held and grounded holds, both bools
            // are set again every frame.
            if(moveForward && grounded && Input.GetKey(KeyCode.Space) ||
            moveLeft && grounded && Input.GetKey(KeyCode.Space) ||
            moveRight && grounded && Input.GetKey(KeyCode.Space) ||
            moveBack && grounded && Input.GetKey(KeyCode.Space) ){
               animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
               animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);

            }
        }

        private void MovementAbilities(Animator animator){
            // The slide allows forward with right but not forward with left; because this runs
            // after DirectionMovement, its clears override that step's bools for the frame.
            if(moveForward && crouch && slideUnlocked && !moveLeft){
               
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }

            // Any held direction plus dodge sets Dodge, and nothing here resets it to false; the
            // left and right checks below read the asset directly instead of the cached fields.
            if(moveForward && dodge){
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }

            if(moveBack && dodge){
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }

            if(characterActions.MoveLeft && dodge){
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }

            if(characterActions.MoveRight && dodge){
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }
        }


        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
