/*
 * Destroys whole coin groups (the parent of any "coin" collider) and single "PowerUps" objects
 * that enter this trigger.
 */
using UnityEngine;



public class CoinsDiablerScript : MonoBehaviour

{



    private void OnTriggerEnter(Collider other)

    {

        if (other.gameObject.CompareTag("coin"))

        {

            Destroy(other.transform.parent.gameObject);

        }

        if (other.gameObject.CompareTag("PowerUps"))

        {



            Destroy(other.gameObject);

        }





    }




}
