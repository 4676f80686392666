/*
 * Moves the object back and forth along world x, between -platformHorizontalDistance and
 * +platformHorizontalDistance, at platformSpeed units per second.
 */
using UnityEngine;

public class PlatformHorizontal : MonoBehaviour
{
   [SerializeField]
   private float platformSpeed;

   [SerializeField]
   private float platformHorizontalDistance;

    private bool moveRight;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The direction flips only after the position has passed a bound, so the object can
        // overshoot by one frame's step. moveRight starts false, so the object first moves left.
        if(transform.position.x > platformHorizontalDistance)
        {
            moveRight = false;
        }

        if(transform.position.x < -platformHorizontalDistance)
        {
            moveRight = true;
        }

        if(moveRight)
        {
            transform.position = new Vector3((transform.position.x + platformSpeed * Time.deltaTime), transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3((transform.position.x - platformSpeed * Time.deltaTime), transform.position.y, transform.position.z);
        }
    }
}
