/*
 * Keeps traffic, roadside trees and stones, coins and power-ups appearing ahead of the player.
 * Start copies the lane midpoints, builds inactive pools of 30 cars, 60 trees and 60 stones, and
 * places an opening set. It then starts coroutines that reactivate pooled objects at z offsets in
 * front of the player. activeVehicles records cars in play: CarSpawnFun spaces new cars against
 * it, and CheckDistance thins cars that overlap. DestroySpecifCar puts a physics wreck in place of
 * a hit car, and the wreck breaks into falling parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficSpawner : MonoBehaviour
{
    GameObject player;

    public GameObject explosion;
    public List<GameObject> trafficCars = new List<GameObject>();
    public List<GameObject> coinsPrefabs = new List<GameObject>();
    public List<GameObject> trees = new List<GameObject>();
    public List<GameObject> stones = new List<GameObject>();
    public List<GameObject> powerUp = new List<GameObject>();
    List<GameObject> spawnedCoins = new List<GameObject>();
    List<GameObject> spawnedTrees = new List<GameObject>();
    List<GameObject> spawnedStones = new List<GameObject>();
    /// <summary>
    /// Entry i belongs to lane laneIndex[i], so these two lists must keep the same length and
    /// order.
    /// </summary>
    List<GameObject> spawwnedTrafficCars = new List<GameObject>();
    public List<Transform> activeVehicles = new List<Transform>();
    List<Transform> laneMidPoint = new List<Transform>();
    List<int> laneIndex = new List<int>();
    /// <summary>
    /// Lanes must be copied before the pools are built, and pools must exist before the opening
    /// layout and the coroutines index into them.
    /// </summary>
    void Start()
    {
        AssignMidPoints();
        VehcicleSpawnwer();
        GameStartVehicleSpawn();
        StartCoroutine(TrafficSpwanCoroutine());
        StartCoroutine(CoinSpawCoRoutine());
        StartCoroutine(TreesandStonesSpawnCoRoutine());
        StartCoroutine(PowerUpCoroutine());
        StartCoroutine(CheckDistance());

    }

    /// <summary>
    /// If GameManager provides no lanes, laneMidPoint[0] in the pool loop throws.
    /// </summary>
    void AssignMidPoints()
    {
        foreach (var item in GameManager.instance.laneMidPoints)
        {
            laneMidPoint.Add(item);
        }
    }

    void VehcicleSpawnwer()
    {

        GameObject TrafficCarHolder = new GameObject();
        TrafficCarHolder.name = "TrafficCarHolder";
        GameObject TreeHolder = new GameObject();
        TreeHolder.name = "Tree Holder";
        GameObject StoneHolder = new GameObject();
        StoneHolder.name = "Stone Holder";


        // Each pass creates one car, two trees and two stones, all inactive, giving 30 cars and 60
        // of each side object.
        for (int i = 0; i < 30; i++)
        {


            int carPrefabsIndex = UnityEngine.Random.Range(0, trafficCars.Count);
            int laneIndexRandom = UnityEngine.Random.Range(0, laneMidPoint.Count);

            GameObject carClone = Instantiate(trafficCars[carPrefabsIndex], new Vector3(laneMidPoint[laneIndexRandom].transform.position.x, trafficCars[carPrefabsIndex].transform.position.y, laneMidPoint[laneIndexRandom].position.z), laneMidPoint[laneIndexRandom].rotation);

            // Stored at the car's index so the recycler can return the car to its original lane.
            laneIndex.Add(laneIndexRandom);


            //Setting Control variables and references 
            carClone.GetComponent<TrafficCarScript>().laneIndex = laneIndexRandom;
            carClone.GetComponent<TrafficCarScript>().trafficSpawner = this;
            carClone.GetComponent<TrafficCarScript>().instantiatePoint = laneMidPoint[laneIndexRandom].transform;
            carClone.SetActive(false);

            carClone.transform.SetParent(TrafficCarHolder.transform);
            spawwnedTrafficCars.Add(carClone);




            // One tree of each pair sits at x 13 to 39 and the other on the negative side, both at
            // z 0 until they are placed.
            GameObject treeClone = Instantiate(trees[UnityEngine.Random.Range(0, trees.Count)], new Vector3(Random.Range(13, 40), -0.1f, 0), Quaternion.identity);
            GameObject treeClone1 = Instantiate(trees[UnityEngine.Random.Range(0, trees.Count)], new Vector3(Random.Range(-13, -40), -0.1f, 0), Quaternion.identity);
            treeClone.SetActive(false);
            treeClone1.SetActive(false);
            treeClone.transform.SetParent(TreeHolder.transform);
            treeClone1.transform.SetParent(TreeHolder.transform);
            spawnedTrees.Add(treeClone);
            spawnedTrees.Add(treeClone1);

            GameObject stoneClone = Instantiate(stones[UnityEngine.Random.Range(0, stones.Count)], new Vector3(Random.Range(13, 40), -0.1f, 0), Quaternion.identity);
            GameObject stone1Clone = Instantiate(stones[UnityEngine.Random.Range(0, stones.Count)], new Vector3(Random.Range(-13, -40), -0.1f, 0), Quaternion.identity);
            stoneClone.transform.SetParent(StoneHolder.transform);
            stone1Clone.transform.SetParent(StoneHolder.transform);
            stoneClone.SetActive(false);
            stone1Clone.SetActive(false);
            spawnedStones.Add(stoneClone);
            spawnedStones.Add(stone1Clone);




        }

    }


    /// <summary>
    /// Opening layout: at most five cars, fewer when a pick lands on a car already active. Each
    /// goes 100 to 299 units ahead of the player and is spaced by CarSpawnFun before being
    /// recorded.
    /// </summary>
    void GameStartVehicleSpawn()
    {
        player = GameManager.instance.player;
        for (int i = 0; i < 5; i++)
        {
            int randomVehcileSpawn = Random.Range(0, spawwnedTrafficCars.Count);
            if (!spawwnedTrafficCars[randomVehcileSpawn].activeSelf)
            {
                spawwnedTrafficCars[randomVehcileSpawn].transform.position = new Vector3(spawwnedTrafficCars[randomVehcileSpawn].transform.position.x, spawwnedTrafficCars[randomVehcileSpawn].transform.position.y, player.transform.position.z + Random.Range(100, 300));

                spawwnedTrafficCars[randomVehcileSpawn].SetActive(true);
                CarSpawnFun(spawwnedTrafficCars[randomVehcileSpawn].transform);

                activeVehicles.Add(spawwnedTrafficCars[randomVehcileSpawn].transform);
            }
        }

        for (int counter = 0; counter < 40; counter++)
        {
            // One index serves both lists, since each holds 60 clones. Each pass moves the chosen
            // pair forward by counter plus 30 to 69, so an index picked twice moves further.
            int randomTree = Random.Range(0, spawnedStones.Count);
            if (!spawnedTrees[randomTree].activeSelf)
            {
                spawnedTrees[randomTree].SetActive(true);
            }
            if (!spawnedStones[randomTree].activeSelf)
            {
                spawnedStones[randomTree].SetActive(true);
            }
            spawnedTrees[randomTree].transform.position = new Vector3(spawnedTrees[randomTree].transform.position.x, spawnedTrees[randomTree].transform.position.y, spawnedTrees[randomTree].transform.position.z + (counter + Random.Range(30, 70)));
            spawnedStones[randomTree].transform.position = new Vector3(spawnedStones[randomTree].transform.position.x, spawnedStones[randomTree].transform.position.y, spawnedStones[randomTree].transform.position.z + (counter + Random.Range(30, 70)));

        }
    }

    /// <summary>
    /// Each second it tries one random pooled car. If that car is already active, nothing spawns
    /// that second.
    /// </summary>
    IEnumerator TrafficSpwanCoroutine()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            yield return new WaitForSeconds(1f);
            int trafficCarRandom = Random.Range(0, spawwnedTrafficCars.Count);

            if (!spawwnedTrafficCars[trafficCarRandom].activeSelf)
            {
                // Integer Random.Range(18, 20) gives 18 or 19, so the car lands 180 or 190 units
                // ahead in its stored lane.
                spawwnedTrafficCars[trafficCarRandom].transform.position = new Vector3(laneMidPoint[laneIndex[trafficCarRandom]].position.x, spawwnedTrafficCars[trafficCarRandom].transform.position.y, player.transform.position.z + Random.Range(18, 20) * 10);

                if (Vector3.Distance(player.transform.position, spawwnedTrafficCars[trafficCarRandom].transform.position) <= 400f)
                {
                    spawwnedTrafficCars[trafficCarRandom].transform.rotation = Quaternion.Euler(0, 0, 0);

                    spawwnedTrafficCars[trafficCarRandom].SetActive(true);
                    spawwnedTrafficCars[trafficCarRandom].GetComponent<TrafficCarScript>().enemyHealth = 100f;
                    spawwnedTrafficCars[trafficCarRandom].GetComponent<TrafficCarScript>().laneIndex = laneIndex[trafficCarRandom];
                    CarSpawnFun(spawwnedTrafficCars[trafficCarRandom].transform);
                    activeVehicles.Add(spawwnedTrafficCars[trafficCarRandom].transform);
                }
            }
        }
    }



    /// <summary>
    /// Each pass spawns a new coin after a wait of 1.5 to 4 seconds, in a random lane, 200 units
    /// ahead at height 1.8. Because the game-over check comes before the wait, a game over during
    /// the wait still lets one coin through.
    /// </summary>
    IEnumerator CoinSpawCoRoutine()
    {
        while (!GameManager.instance.isGameOver)
        {
            yield return new WaitForSeconds(Random.Range(1.5f, 4f));

            int coinRand = Random.Range(0, coinsPrefabs.Count);
            int laneRand = Random.Range(0, laneMidPoint.Count);
            Instantiate(coinsPrefabs[coinRand], new Vector3(laneMidPoint[laneRand].transform.position.x, 1.8f, player.transform.position.z + 200), Quaternion.identity);
        }
    }

    /// <summary>
    /// Checks the car against each active car in list order. Any car within 40 units on z pushes it
    /// 80 to 149 units further ahead. For example, an active car at z 200 and a new car at z 180
    /// are 20 apart, so the new car moves to between 260 and 329. Cars already checked are not
    /// compared again after a push.
    /// </summary>
    public void CarSpawnFun(Transform item)
    {

        if (activeVehicles.Count > 0)
        {
            foreach (var car in activeVehicles)
            {

                Vector3 distance = car.position - item.position;
                if (Mathf.Abs(distance.z) < 40)
                {

                    item.position = new Vector3(item.position.x, item.position.y, item.position.z + Random.Range(80, 150));


                }
            }
        }





    }

    /// <summary>
    /// Every 3 seconds it compares each pair of active vehicles once. For a pair closer than 3
    /// units, an even roll from 0 to 99 hides the later car and an odd roll hides the earlier one.
    /// Hidden cars are not removed from activeVehicles here.
    /// </summary>
    IEnumerator CheckDistance()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);

            for (int i = 0; i < activeVehicles.Count; i++)
            {
                for (int j = i + 1; j < activeVehicles.Count; j++)
                {
                    float dis = Vector3.Distance(activeVehicles[i].position, activeVehicles[j].position);
                    if (Mathf.Abs(dis) < 3)
                    {
                        Debug.Log(dis);
                        int ran = Random.Range(0, 100);
                        if (ran % 2 == 0)
                        {
                            activeVehicles[j].gameObject.SetActive(false);
                        }
                        else
                        {
                            activeVehicles[i].gameObject.SetActive(false);
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// The prefab is found from the car's name: the text before '(' is read as a 1-based number, so
    /// "3(Clone)" selects trafficCars[2]. A name without a leading number makes int.Parse throw.
    /// The copy is freed of constraints, given mass 500 and drag 1, and rotated using direction as
    /// Euler angles.
    /// </summary>
    public void DestroySpecifCar(string name, Vector3 collidingCarVelocity, Vector3 direction, Vector3 positionOfVehicle)
    {
        var nameParts = name.Split('(');
        int index = int.Parse(nameParts[0]) - 1;

        GameObject carCopy = Instantiate(trafficCars[index], positionOfVehicle, Quaternion.identity);

        carCopy.GetComponent<TrafficCarScript>().isDestroyed = true;

        // Clearing the tag stops the wreck from matching Traffic, the tag TriggerController's
        // crash check looks for.
        carCopy.tag = "Untagged";
        Rigidbody rb = carCopy.GetComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.None;

        // Set the layer mask
        carCopy.layer = LayerMask.NameToLayer("Default");
        // Set the layer mask of the first child object
        carCopy.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Default");

        rb.mass = 500;
        rb.drag = 1;
        carCopy.transform.rotation = Quaternion.Euler(direction);
        // Apply force

        rb.AddRelativeForce(direction * Time.deltaTime, ForceMode.Force);
        StartCoroutine(Wait(carCopy));

    }
    /// <summary>
    /// After 0.1 seconds, detaches every child of the wreck. Each pass gives child 0 a Rigidbody of
    /// mass 10, a convex MeshCollider and a 3 second lifetime, then unparents it. The next child
    /// then becomes index 0 and childCount falls, which ends the loop.
    /// </summary>
    IEnumerator Wait(GameObject go)
    {
        yield return new WaitForSeconds(0.1f);

        while (go.transform.childCount != 0)
        {

            {

                go.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                go.transform.GetChild(0).GetComponent<Rigidbody>().mass = 10;
                Destroy(go.transform.GetChild(0).gameObject, 3f);

                go.transform.GetChild(0).gameObject.AddComponent<MeshCollider>();
                go.transform.GetChild(0).GetComponent<MeshCollider>().convex = true;
                go.transform.GetChild(0).GetComponent<MeshCollider>().inflateMesh = true;

                // Parts with Box in their name must carry a BoxCollider; it is switched off so
                // only the new MeshCollider acts.
                if (go.transform.GetChild(0).gameObject.name.Contains("Box"))
                {
                    go.transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
                }

                go.transform.GetChild(0).parent = null;



            }
        }
        // The explosion is removed after 2 seconds and the empty shell after 3, the same lifetime
        // the parts get.
        Destroy(Instantiate(explosion, go.transform.position, Quaternion.identity), 2f);
        Destroy(go, 3f);

    }

    /// <summary>
    /// Every 0.8 seconds it picks one index shared by both 60-item lists. Whichever of that tree
    /// and stone is inactive reappears 400 to 799 units ahead of the player and keeps its side x.
    /// </summary>
    IEnumerator TreesandStonesSpawnCoRoutine()
    {
        while (!GameManager.instance.isGameOver)
        {
            yield return new WaitForSeconds(0.8f);

            int treeIndex = UnityEngine.Random.Range(0, spawnedTrees.Count);
            if (!spawnedTrees[treeIndex].activeSelf)
            {
                spawnedTrees[treeIndex].SetActive(true);
                spawnedTrees[treeIndex].transform.position = new Vector3(spawnedTrees[treeIndex].transform.position.x, spawnedTrees[treeIndex].transform.position.y, player.transform.position.z + Random.Range(400, 800));

            }
            if (!spawnedStones[treeIndex].activeSelf)
            {
                spawnedStones[treeIndex].SetActive(true);
                spawnedStones[treeIndex].transform.position = new Vector3(spawnedStones[treeIndex].transform.position.x, spawnedStones[treeIndex].transform.position.y, player.transform.position.z + Random.Range(400, 800));
            }
        }
    }

    /// <summary>
    /// Every 3 to 8 seconds until game over, it places a new power-up in a random lane, 200 to 500
    /// units ahead, at the prefab's height. The index is a 0 to 99 roll modulo the list size, so
    /// with 3 power-ups it is 0, 1 or 2.
    /// </summary>
    IEnumerator PowerUpCoroutine()
    {
        while (!GameManager.instance.isGameOver)
        {
            yield return new WaitForSeconds(Random.Range(3f, 8f));

            // Pick one of the power-ups at random
            int rnd = Random.Range(0, 100) % powerUp.Count;

            int laneRand = Random.Range(0, laneMidPoint.Count);

            Instantiate(powerUp[rnd], new Vector3(laneMidPoint[laneRand].position.x, powerUp[rnd].transform.position.y, player.transform.position.z + Random.Range(200f, 500f)), Quaternion.identity);
        }

    }
}
