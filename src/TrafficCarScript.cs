/*
 * Drives one traffic car forward and occasionally shifts it one lane sideways. Update sets
 * velocity from speed and steerInput, with speed rising by one unit per second up to
 * vehicleMaxSpeed. A looping coroutine picks a direction every 5 to 14 seconds, and a second
 * coroutine clears the steering one second later and updates laneIndex. Losing all health or
 * entering a "TracDrop" trigger deactivates the car, and OnDisable then unregisters it from the
 * spawner and returns it to its instantiatePoint's x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficCarScript : MonoBehaviour
{
    public float vehicleMaxSpeed;
    float steerInput;

    GameObject player;
    [HideInInspector]
    public TrafficSpawner trafficSpawner;
    Rigidbody rb;
    [HideInInspector]
    public Transform instantiatePoint;
    public int laneIndex;
    public float speed;
    [HideInInspector]
    public bool isDestroyed;

    public Transform[] wheelObjs;
    public float wheelTurnSpeed;

    public float enemyHealth;

    float zRotation;

    // Use this for initialization
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        trafficSpawner = FindObjectOfType<TrafficSpawner>();
    }
        
    void OnEnable()
    {
        StartCoroutine(SteerCoroutine());
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.isGameOver) { return; }

        // The yaw target equals steerInput in degrees, so a sideways speed of 5 also turns the car
        // 5 degrees, and the factor 10 sets how quickly the turn eases in.
        rb.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, steerInput, zRotation), Time.deltaTime * 10);

        rb.velocity = new Vector3(steerInput, 0, speed);

        if (speed < vehicleMaxSpeed)
        {
            speed += Time.deltaTime;
        }

        foreach (var item in wheelObjs)
        {
            item.Rotate(wheelTurnSpeed * Time.deltaTime * 2, 0, 0);
        }
    }

    public void TakeDamage(int value)
    {
        enemyHealth -= value;

        if(enemyHealth <= 0)
        {
            trafficSpawner.DestroySpecifCar(gameObject.name, Vector3.forward * 20 * Time.deltaTime, transform.forward, transform.position);
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("TracDrop"))
        {
            gameObject.SetActive(false);
            return;
        }
    }

    IEnumerator SteerCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5, 15));
            int randSteer = Random.Range(0, 100);

            // Even rolls move to the next lower lane and odd rolls to the next higher one, so
            // laneIndex stays within 0 to 3; a roll blocked at an edge does nothing until the next
            // cycle.
            if (randSteer % 2 == 0 && laneIndex > 0)
            {
                steerInput = 5;
                zRotation = 3;
                // At 5 units per second for one second, each lane change moves the car about 5
                // units sideways.
                StartCoroutine(EndSteerCoROutine(-1));
            }
            else if (randSteer % 2 == 1 && laneIndex < 3)
            {
                steerInput = -5;
                zRotation = -3;
                StartCoroutine(EndSteerCoROutine(1));
            }
        }
    }

    IEnumerator EndSteerCoROutine(int laneValue)
    {
        yield return new WaitForSeconds(1);
        steerInput = 0;
        zRotation = 0;
        laneIndex += laneValue;
    }

    public void StopCar()
    {
        speed = 0;
        wheelTurnSpeed = 0;
    }

    public void OnDisable()
    {
        transform.rotation = Quaternion.Euler(0, 0, 0);
        if (gameObject.CompareTag("Untagged")) { return; }
        trafficSpawner.activeVehicles.Remove(transform);
        // Stopping coroutines here keeps a pending lane change from altering laneIndex while the
        // car is inactive.
        StopAllCoroutines();
        if(steerInput != 0)
        {
            steerInput = 0;
            zRotation = 0;
        }
        // Only x is reset, keeping the car's current height and forward position.
        transform.position = new Vector3 (instantiatePoint.position.x, transform.position.y, transform.position.z);
    }
}
