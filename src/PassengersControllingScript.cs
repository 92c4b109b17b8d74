using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassengersControllingScript : MonoBehaviour
{
    [HideInInspector]
    public GameObject m_tempPassenger;
    //where to generte the parenger
    private void OnTriggerEnter(Collider other) 
    {
        // Remembers the parent group of the last "Passengers" collider touched. GeneratePassenger
        // acts on that group.
        if (other.tag == "Passengers")
        {
            m_tempPassenger = other.transform.parent.gameObject;
        }
    }

   // This script generate your passenger to their destination
   public void GeneratePassenger()
    {
        // Each child swaps its enter AI for the exit AI.
        for (int i = 0; i < m_tempPassenger.transform.childCount; i++)
        {
            Destroy(m_tempPassenger.transform.GetChild(i).GetComponent<PassengerEnterAI>());

            //It used to remove the PassangerEnterAI after their Bus reaches to their destination and passenger 
            //moves towards their destination
            m_tempPassenger.transform.GetChild(i).gameObject.AddComponent<PassengerExitAI>();
            StartCoroutine(WaitForPassengerGeneration());
        }
    }
    //To prevent from distortion
    IEnumerator WaitForPassengerGeneration()
    {
        for (int i = 0; i < m_tempPassenger.transform.childCount; i++)
        {
            // Each child is placed at this trigger and shown 2 seconds apart, e.g. 3 passengers
            // take 4 seconds.
            m_tempPassenger.transform.GetChild(i).position = transform.position;
            m_tempPassenger.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(2);
        }

    }
}
