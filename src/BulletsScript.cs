/*
 * Moves a bullet along with the player each frame and deactivates it when it strays more than 150
 * units from the player, hits a "Traffic" object (dealing 40 damage through its TrafficCarScript)
 * or enters a "BulletDisable" trigger.
 */
using UnityEngine;



public class BulletsScript : MonoBehaviour

{
    public float speed;



    GameObject player;



    Rigidbody rb;



    Rigidbody playerRB;

    void Start()

    {

        rb = GetComponent<Rigidbody>();

        player = GameManager.instance.player;

        playerRB = player.GetComponent<Rigidbody>();





    }



    void Update()

    {



        // The player's velocity plus one unit forward, scaled: with player velocity (0, 0, 20) and
        // speed 2 the bullet gets (0, 0, 42).
        rb.velocity =(playerRB.velocity + Vector3.forward) * speed;





        if (Vector3.Distance(transform.position, player.transform.position) > 150f)

        {

            gameObject.SetActive(false);

        }







    }



    private void OnCollisionEnter(Collision collision)

    {

        if (collision.gameObject.CompareTag("Traffic"))

        {

            collision.gameObject.GetComponent<TrafficCarScript>().TakeDamage(40);



            gameObject.SetActive(false);





        }



    }



    private void OnTriggerEnter(Collider other)

    {

        if (other.gameObject.CompareTag("BulletDisable"))

        {

            gameObject.SetActive(false);

        }

    }



}
