/*
 * Casts a ray straight down from the vehicle each frame to find pickup and drop-off markers. A
 * "Parking" hit aligned within 5 degrees starts boarding, reveals the drop-off marker, freezes the
 * vehicle and schedules LeaveForDestination. An "EndPoint" hit counts the drop, pays earnings,
 * turns boarded passengers into exiting ones, and either moves GameManager to its next passenger
 * group or ends the level. Freezing makes the parent Rigidbody kinematic and its BoxCollider a
 * trigger, and LeaveForDestination undoes both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayCastControllerScript : MonoBehaviour
{
	private float angle;
	private HoodScript hoodObj;
	GameManager gameManagerObj;
	[HideInInspector]
    public int currentPassengers;
	int vehicleNum;
	void Start ()
	{
		gameManagerObj = FindObjectOfType<GameManager>();
		hoodObj = FindObjectOfType<HoodScript>();
		vehicleNum = PlayerPrefs.GetInt("Vehicle");
	}
	
	void Update () {
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit)) // see from ray whether its hitting the parking box
		{
			Debug.DrawLine(transform.position, hit.point, Color.red);
			if (hit.collider.tag == "Parking") // if its hit the box have same name as a parking tag
				//it will found the angle from the lying point of hit to my bus angle
			{
				// Vector3.Angle gives 0 to 180 degrees between the marker's and the vehicle's
				// forward, so 3 passes while 10 or a reversed 180 fails.
				angle = Vector3.Angle(hit.transform.forward, transform.forward);
				if (angle < 5.0f)
				{
					hoodObj.picDone = true;
					// If mytime exceeds passengerTime it becomes 80, else mytime: mytime 100 with
					// passengerTime 60 gives 80, while mytime 40 gives 40.
					hoodObj.passengerTime = hoodObj.mytime > hoodObj.passengerTime ? 80f : hoodObj.mytime;
					PassengerEnterAI.isBusArrive = true;
					HoodScript.instance.infomessages.GetComponent<Typing>().Typer(HoodScript.instance.messages[1], 1f);
					hoodObj.passengerDropTime.gameObject.SetActive(true);
					EnableEndPositions(hit.collider.transform.parent);
					bl_IconItem.instance.DestroyIcon(true);
					// Hiding the marker stops the ray from hitting it, so this block runs once per
					// marker.
					hit.collider.gameObject.SetActive(false);
					GetComponentInParent<BoxCollider>().isTrigger = true;
					GetComponentInParent<Rigidbody>().isKinematic = true;
					// Vehicle numbers above 1 stay parked 11 seconds, others 5.
					if (vehicleNum > 1)
					{
						Invoke("LeaveForDestination", 11.0f);
					}
					else
					{
						Invoke("LeaveForDestination", 5.0f);
					}
					
				}
			}
            if (hit.collider.tag == "EndPoint") 
            {
                angle = Vector3.Angle(hit.transform.forward, transform.forward);
                if (angle < 5.0f)
                {
                    GetComponentInParent<BoxCollider>().isTrigger = true;
					hoodObj.picDone = false;
                    currentPassengers++;
                    if (currentPassengers == hoodObj.totalPassengers)
                    {
                        
                    }
                    else
                    {
                        bl_IconItem.instance.DestroyIcon(true);
                    }
                    hoodObj.passengerTime = hoodObj.mytime > hoodObj.passengerTime ? 80f : hoodObj.mytime;
                    hoodObj.passengerDropTime.gameObject.SetActive(false);
                    ActivitiesOnPassengerDrop();
                    hit.collider.gameObject.SetActive(false);
                    // The sibling PassengersControllingScript swaps the boarded passengers to
                    // PassengerExitAI and releases them at its own position.
                    transform.parent.GetComponentInChildren<PassengersControllingScript>().GeneratePassenger();
					GetComponentInParent<Rigidbody>().isKinematic = true;
					hoodObj.ResetPassengerTimeText();
					Invoke("LeaveForDestination",7.0f);
					

                }
            }
		}
	}

	void LeaveForDestination()
	{
		GetComponentInParent<Rigidbody>().isKinematic = false;
		GetComponentInParent<BoxCollider>().isTrigger = false;
	}

	public void ActivitiesOnPassengerDrop()
	{
		hoodObj.DollarFun();
		// Adds 100 per drop; a missing key reads as 0.
		PlayerPrefs.SetInt("Earning", PlayerPrefs.GetInt("Earning") + 100);
		// Drops the dollar sign to local y 0 with a bounce, then after 2 seconds moves it to
		// -1000.
		iTween.MoveTo(hoodObj.dollarSign, iTween.Hash("y", 0f, "easetype",
		 iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
		iTween.MoveTo(hoodObj.dollarSign, iTween.Hash("y", -1000f, "easetype", iTween.EaseType.linear, "looptype",
		iTween.LoopType.none, "islocal", true, "delay", 2f));

		// tempNum indexes childPassengers; at the last group the level ends. Otherwise the next
		// group is shown and DisableCurrentChild hides the previous one 3 seconds later, e.g.
		// tempNum 0 becomes 1, index 1 shows and index 0 hides.
		if (gameManagerObj.tempNum == gameManagerObj.childPassengers.Count - 1)
		{
			if ((currentPassengers == hoodObj.totalPassengers) || (currentPassengers >= 1))
			{
				LeanTween.delayedCall(1f, GoodJobFun).setIgnoreTimeScale(true);
				LeanTween.delayedCall(3f, LevelCompleteCoroutine).setIgnoreTimeScale(true);
			}
			else
			{
				hoodObj.controls.GetComponent<CanvasGroup>().alpha = 0;
				hoodObj.controls.GetComponent<CanvasGroup>().blocksRaycasts = false;
				hoodObj.gameOver = true;
			}
		}
		else
		{
			LeanTween.delayedCall(3f, GoodJobFun).setIgnoreTimeScale(true);
			gameManagerObj.tempNum++;
			gameManagerObj.childPassengers[gameManagerObj.tempNum].SetActive(true);
			Invoke("DisableCurrentChild", 3f);
		}
    }

	void EnableEndPositions(Transform obj)
	{
		obj.GetChild(2).gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs after tempNum was incremented, so tempNum-1 is the group just finished.
	/// </summary>
	void DisableCurrentChild()
	{
		gameManagerObj.childPassengers[gameManagerObj.tempNum-1].SetActive(false);
	}

	void GoodJobFun()
	{
		LeanTween.move(hoodObj.goodJob.GetComponent<RectTransform>(), new Vector3(0, 0, 0), 1f).setEaseSpring().setIgnoreTimeScale(true);
		LeanTween.delayedCall(2f, MoveGoodJob).setIgnoreTimeScale(true);
	}

	void MoveGoodJob()
	{
		LeanTween.move(hoodObj.goodJob.GetComponent<RectTransform>(), new Vector3(-2000, 0, 0), 1f).setEaseSpring().setIgnoreTimeScale(true);
	}

    public void LevelCompleteCoroutine()
    {
        hoodObj.controls.GetComponent<CanvasGroup>().alpha = 0;
        hoodObj.controls.GetComponent<CanvasGroup>().blocksRaycasts = false;
        hoodObj.map.SetActive (false);
        StartCoroutine (WaitForLevelComplete());

    }
    /// <summary>
    /// The complete panel slides in 3 seconds after this starts, and endPosition is set 4 seconds
    /// after that.
    /// </summary>
    IEnumerator WaitForLevelComplete()
    {
        yield return new WaitForSeconds(3);
        LeanTween.move(hoodObj.gameComplete.GetComponent<RectTransform>(), new Vector3(0, 0, 0), 1f).setEaseSpring().setIgnoreTimeScale(true);
        yield return new WaitForSeconds(4);
        hoodObj.endPosition = true;
        StopCoroutine(WaitForLevelComplete());
    }
}
