/*
 * Reacts to the character's collisions. Touching a collider tagged Ground refills the platform
 * charges in the shared CharacterAbilities asset to their maximum. Touching an object named
 * exactly MovingPlatform parents the character to it, so the character rides along until contact
 * ends.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterController : MonoBehaviour
    {
        public CharacterAbilities characterAbilities;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        private void OnCollisionEnter(Collision collision)
        {
            if(collision.collider.CompareTag("Ground"))
            {
                characterAbilities.CurrentNumPlatform = characterAbilities.MaxNumPlatform;
            }

            if(collision.gameObject.name.Equals("MovingPlatform"))
            {
                transform.parent = collision.transform;
            }
        }

        private void OnCollisionExit(Collision collision)
        {
             if(collision.gameObject.name.Equals("MovingPlatform"))
            {
                transform.parent = null;
            }
        }
    }
}
