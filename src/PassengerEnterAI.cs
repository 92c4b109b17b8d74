/*
 * Walks a passenger toward the object tagged targetTagName once the static isBusArrive flag is
 * set, turning smoothly to face it while moving forward, and hides the passenger when it touches
 * that target.
 */
using UnityEngine;

public class PassengerEnterAI : MonoBehaviour
{
    public float speed;
    public string targetTagName;
    /// <summary>
    /// Static and reset to false by each instance's Start, so setting it once starts every
    /// passenger together.
    /// </summary>
    public static bool isBusArrive;
    //used this stated for the Animator component
    Animator m_animatorObj;
    Transform target;
    static PassengerEnterAI instance;
   int count;
    void Start()
    {
        instance = this;
        speed = 2f;
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;
        isBusArrive = false;
        //Prefrences for animatoin 
        m_animatorObj = transform.GetChild(0).GetComponent<Animator>();
    }


    void Update()
    {
        if (isBusArrive == true)
        {
            //The passenger walking and exiting to their destination
            m_animatorObj.SetBool("IsParked", true);
            var rotation = Quaternion.LookRotation(target.position - transform.position);
            // The Slerp factor deltaTime*6 eases the turn; Translate then moves along local
            // forward at speed, which Start sets to 2.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
            transform.Translate(0, 0, Time.deltaTime * speed);
        }

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == targetTagName)
        {
            gameObject.SetActive(false);
        }
    }
}
