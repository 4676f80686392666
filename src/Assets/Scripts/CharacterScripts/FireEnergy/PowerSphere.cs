using UnityEngine;

namespace ProjectAsteroid
{
    public class PowerSphere : MonoBehaviour
    {
        [SerializeField]
        private CharacterActionsData characterActionsData;

        [SerializeField]
        private GameObject energy;

        [SerializeField]
        private GameObject target;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        void Awake()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // Spawns one projectile per frame while the flag is set, so the spawn rate follows the
            // frame rate.
            if(characterActionsData.FireEnergy)
            {
               // 180 degrees covers any angle between two rotations, so the result is always
               // `target`'s rotation.
               Instantiate(energy, transform.position, Quaternion.RotateTowards(transform.rotation, target.transform.rotation, 180f));
            }
        }
    }
}
