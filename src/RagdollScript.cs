/*
 * Turns off the Animator when this object collides with a "TracDrop"-tagged object, so animation
 * no longer drives it.
 */
using UnityEngine;



public class RagdollScript : MonoBehaviour

{



    void OnCollisionEnter(Collision collision)

    {

        if (collision.gameObject.CompareTag("TracDrop"))

        {



            GetComponent<Animator>().enabled = false;

        }



    }




}
