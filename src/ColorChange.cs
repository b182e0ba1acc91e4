/*
 * Tints the assigned material's emission and retags this object to match whichever coloured car
 * trigger it enters, starting from red. DestroyBalls and MyParticle compare against the lowercase
 * tags it sets.
 */
using UnityEngine;

public class ColorChange : MonoBehaviour
{
    public Material PaintCar;
    public GameObject player;
    private void Awake()
    {

        // Every renderer that uses this Material shows the new colour too.
        PaintCar.SetColor("_EmissionColor", Color.red);
        player.gameObject.tag = "red";
    }
    private void OnTriggerEnter(Collider col)
    {


        if (col.gameObject.tag == "RedCar")
        {
            PaintCar.SetColor("_EmissionColor", Color.red);
            this.gameObject.tag = "red";
        }
        if (col.gameObject.tag == "BlueCar")
        {
            PaintCar.SetColor("_EmissionColor", Color.blue);
            this.gameObject.tag = "blue";
        }
        if (col.gameObject.tag == "YellowCar")
        {
            PaintCar.SetColor("_EmissionColor", Color.yellow);
            this.gameObject.tag = "yellow";
        }



    }
}
