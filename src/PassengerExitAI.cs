using UnityEngine;


public class PassengerExitAI : MonoBehaviour
{
    public float speed;
    public string targetTagName;
    Transform target;
    GameObject  tempObj;

    //used this stated for the Animator component
    Animator m_animatorObj;
	void Awake ()
    {
        speed = 1.0f;
        // The tag is fixed to "Hardle" here, so it does not depend on inspector values. Start then
        // overrides speed to 2.
        targetTagName = "Hardle";
    }
    void Start()
    {
        //Prefrences for animatoin 
        m_animatorObj = transform.GetChild(0).GetComponent<Animator>();
        speed = 2f;
        // An object tagged "Hardle" must exist in the scene.
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;

        //The passenger walking and exiting to their destination
        m_animatorObj.SetBool("IsParked", true);
    }

    void Update()
    {
        var rotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
        transform.Translate(0, 0, Time.deltaTime * speed);
        // This is called every frame, but the passenger is still removed about 6 seconds after its
        // first Update.
        Destroy(this.gameObject, 6f);
    }
}
