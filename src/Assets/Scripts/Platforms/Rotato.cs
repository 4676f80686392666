using UnityEngine;

public class Rotato : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // 30 degrees per second about local Z, regardless of frame rate.
        transform.Rotate(0f, 0f, 30 * Time.deltaTime);
    }
}
