/*
 * Activates one of the first three RandomColor objects, chosen at random.
 */
using UnityEngine;

public class Patch : MonoBehaviour
{

    public GameObject[] RandomColor;
    public int i;
    void Start()
    {
       
        int rand = Random.Range(1,4);
        RandomColor[rand-1].SetActive(true);
       
       
    }

   
    void Update()
    {
     
    }
}
