using UnityEngine;

namespace ProjectAsteroid
{
    public class EnergyProjectile : MonoBehaviour
    {
        private Rigidbody projectileRB;
        // Start is called before the first frame update
        void Start()
        {
            // The Rigidbody must be on this same object; it is first used in Update.
            projectileRB = GetComponent<Rigidbody>();
            
        }

        // Update is called once per frame
        void Update()
        {
            // The impulse is added every frame, so the projectile keeps speeding up during its
            // short life.
            projectileRB.AddForce(transform.forward *35, ForceMode.Impulse);
            Destroy(gameObject, 0.1f);
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.CompareTag("Enemy"))
            {

            }

            
        }
    }
}
