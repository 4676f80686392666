/*
 * Spawns a temporary platform at the character's position when an Animator state is entered. Each
 * spawn spends one charge from the shared CharacterAbilities asset.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStatePlatformJump : StateMachineBehaviour
    {
        public GameObject platform;
        private CharacterController player;

        public CharacterAbilities characterAbilities;

        private GameObject castPlatform;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            player = animator.GetComponentInParent<CharacterController>();

            // With no charges left nothing spawns. For example, MaxNumPlatform 2 allows two spawns
            // before the character must touch Ground to refill. Each platform is destroyed 3
            // seconds after it spawns.
            if(characterAbilities.CurrentNumPlatform > 0)
            {   
                    castPlatform = Instantiate(platform, player.transform.position, Quaternion.identity);
                    characterAbilities.CurrentNumPlatform --;
                    Destroy(castPlatform, 3f);

            }
        }
  
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }

    }
}
