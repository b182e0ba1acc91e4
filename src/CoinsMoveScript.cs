/*
 * Pulls a coin toward the player once a magnet sets isInRange, and awards 10 points when it
 * touches the object named "Colldier". Awake caches the player and the start position, which
 * OnDisable restores so a re-enabled coin starts where it was placed.
 */
using UnityEngine;



public class CoinsMoveScript : MonoBehaviour

{

    public float moveSpeed;



    Vector3 initialPoisition;



    public bool isInRange;



    Transform player;

    private void Awake()
    {

        player = GameManager.instance.player.transform;

        initialPoisition = transform.position;
    }



    void Start()

    {

        isInRange = false;



    }


    void OnEnable()
    {
        isInRange = false;

    }


    void Update()

    {



        if (!isInRange)

        {

            return;

        }

        if (isInRange)

        {

            // moveSpeed is a step in world units per frame, not scaled by frame time.
            transform.position = Vector3.MoveTowards(transform.position, player.position, moveSpeed);





            // Exact equality holds once MoveTowards lands on the target, which it does when the
            // remaining distance is at most moveSpeed.
            if (transform.position == player.position)

            {



                gameObject.SetActive(false);

            }

        }



    }

    void OnDisable()
    {
        isInRange = false;
        transform.position = initialPoisition; 
    }

    private void OnTriggerEnter(Collider other)

    {

        if (other.gameObject.name == "Colldier")

        {



            GameManager.instance.PointIncremnt();

            Destroy(gameObject);



        }



    }

}
