using UnityEngine;

public class PlatformFlip : MonoBehaviour
{
    [SerializeField]
    private float platformRotateSpeed;
    
    private float z;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // `z` accumulates without bound, and `Euler` wraps it to an angle.
        z += Time.deltaTime * platformRotateSpeed;
        
        // Sets the absolute rotation each frame, forcing X and Y to 0 and overriding any other
        // rotation.
        transform.rotation = Quaternion.Euler(0, 0, z);
    }
}
