/*
 * Controls a coin group. It destroys itself on touching a "CoinDisabler" trigger, and when
 * disabled it reactivates every child coin, so coins hidden earlier reappear when the group is
 * enabled again.
 */
using UnityEngine;



public class CoinsScript : MonoBehaviour

{



    Transform player;



    CoinsDiablerScript disabler;







    void Start()

    {

        player = GameManager.instance.player.transform;





        disabler = FindObjectOfType<CoinsDiablerScript>();



    }



    private void OnTriggerEnter(Collider other)

    {

        if (other.gameObject.CompareTag("CoinDisabler"))

        {

            Destroy(gameObject);

        }



    }



    private void OnDisable()

    {

        for (int i = 0; i < transform.childCount; i++)

        {

            transform.GetChild(i).gameObject.SetActive(true);

        }

    }



    public void ChangeRangevalue()

    {

        for (int i = 0; i < transform.childCount; i++)

        {

            // Each child must carry CoinsMoveScript; otherwise GetComponent returns null and this
            // line throws.
            transform.GetChild(i).GetComponent<CoinsMoveScript>().isInRange = false;

        }

    }



}
