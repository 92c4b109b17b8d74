/*
 * Sets up a gameplay level from PlayerPrefs. The Level pref picks a spawn point and a parking
 * point by the same 1-based index, and the Vehicle pref picks which vehicle to enable there. Awake
 * does all of the placement and hides every passenger under the active parking point. Start then
 * shows only the first passenger, tracked by tempNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start on.
    /// </summary>
    public static GameManager instance;
    public GameObject parkingPoint;
    public GameObject spawnPoint;

    public GameObject[] vehicles;
    [HideInInspector]
    public GameObject Vehicle;



    [HideInInspector]
    public int tempNum;
    int levelpref;
    GameObject currentLevel;
    [HideInInspector]
    public GameObject doorsHolder;
    [HideInInspector]
    public List<GameObject> childPassengers = new List<GameObject>();
    private List<GameObject> parkingPoints = new List<GameObject>();
    private List<GameObject> spawnPoints = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> doors = new List<GameObject>();

    public Sprite[] headLights;




    void Awake()
    {
        instance = this;
        levelpref = PlayerPrefs.GetInt("Level");//for all levels
        // Children are paired by index, so parkingPoint needs at least as many children as
        // spawnPoint.
        for (int i = 0; i < spawnPoint.transform.childCount; i++)
        {
            spawnPoints.Add(spawnPoint.transform.GetChild(i).gameObject);
            parkingPoints.Add(parkingPoint.transform.GetChild(i).gameObject);
        }
        // Vehicle is 1-based as the vehicle selection screen stores it. An unset key reads 0,
        // which would index -1.
        Vehicle = vehicles[PlayerPrefs.GetInt("Vehicle") - 1];
        Vehicle.SetActive(true);
        // Level 3, for example, uses spawnPoints[2] and parkingPoints[2].
        Vehicle.transform.position = spawnPoints[levelpref - 1].transform.position;
        Vehicle.transform.rotation = spawnPoints[levelpref - 1].transform.rotation;
        
        for(int k = 0; k < parkingPoints.Count; k++)
        {
            parkingPoints[k].SetActive(false);
        }
        parkingPoints[levelpref - 1].SetActive(true);
        currentLevel = parkingPoints[levelpref - 1];
        for (int i = 0; i < currentLevel.transform.childCount; i++)
        {
            childPassengers.Add(currentLevel.transform.GetChild(i).gameObject);
            childPassengers[i].SetActive(false);
           
        }
     
    }
    void Start()
    {
        tempNum = 0;
        // Needs at least one child under the parking point of the level.
        childPassengers[tempNum].SetActive(true);
    }

   
   

}
