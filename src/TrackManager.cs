/*
 * Keeps a list of ground segments, appending every child at Start. Callers can move one segment
 * forward along z by 120 units for each segment in the list.
 */
using System.Collections.Generic;

using UnityEngine;



public class TrackManager : MonoBehaviour

{

    public List<GameObject> groundPrefab;



    public static TrackManager instance;





    private void Awake()

    {

        instance = this;

    }





    void Start()

    {

        for (int i = 0; i < transform.childCount; i++)

        {

            groundPrefab.Add(transform.GetChild(i).gameObject);

        }

    }







    void Update()

    {

    }



    void AssignQueueAndStack()

    {



    }

    public void ReTargetGrounds(int index)

    {

        // With 5 segments in the list, the chosen one moves 600 units further along z while x and
        // y stay the same.
        groundPrefab[index].transform.position =

            new Vector3(groundPrefab[index].transform.position.x,

            groundPrefab[index].transform.position.y,

            groundPrefab[index].transform.position.z + (120 * groundPrefab.Count));

    }



}
