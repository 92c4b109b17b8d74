using UnityEngine;

/// <summary>
/// Spins around each enabled axis at speed degrees per second. Several flags can combine.
/// </summary>
public class ObjectRotation : MonoBehaviour
{
    public float speed;
    public bool x;
    public bool y;
    public bool z;
    
    // Update is called once per frame
    void Update()
    {
        //used to for the rotation of object around its axis
        if (x)
        {
            // Scaling by Time.deltaTime keeps the rate independent of frame rate.
            transform.Rotate(speed * Time.deltaTime, 0, 0); 
        }   
        if (y)
        {
            transform.Rotate(0, speed * Time.deltaTime, 0); 
        }
        if (z)
        {
            transform.Rotate(0, 0, speed * Time.deltaTime); 
        }
     
    }

    private void Start()
    {
    }
}
