/*
 * Marks coins entering this trigger as in range, which makes their CoinsMoveScript pull them
 * toward the player.
 */
using UnityEngine;



public class CoinsMagnetScript : MonoBehaviour

{



    private void OnTriggerEnter(Collider other)

    {

        if (other.gameObject.CompareTag("coin"))

        {

            other.GetComponent<CoinsMoveScript>().isInRange = true;



        }



    }

}
