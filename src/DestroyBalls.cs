/*
 * Breaks a ball when an object with this object's own colour tag enters its trigger. A glass sound
 * plays, the matching particle system moves to the entrant and plays, and GameManager's shared
 * point count rises by one and is redrawn. The static instance is set in Awake.
 * GameManager.instance must already exist by Start, when the current count is first shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class DestroyBalls : MonoBehaviour
{
    public ParticleSystem redpart;
    public ParticleSystem bluepart;
    public ParticleSystem yellowpart;
    public int score;
    public AudioSource glassbreak;
    public GameObject[] Ballparts;
    public static DestroyBalls instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

        CountTheScore();
    }
   private void OnTriggerEnter(Collider col)
    {
        // Both tests must hold: the entrant is tagged red and this object is also tagged red, so a
        // mismatched colour scores nothing.
        if (col.gameObject.tag == "red" && col.gameObject.tag == this.gameObject.tag)
        {
            glassbreak.Play();
            redpart.gameObject.transform.position = col.transform.position;
            redpart.gameObject.SetActive(true);
            redpart.Play();
            

            GameManager.instance.getpoint = GameManager.instance.getpoint + 1;
            CountTheScore();
            

        }
        if (col.gameObject.tag == "blue" && col.gameObject.tag == this.gameObject.tag)
        {

            glassbreak.Play();
            bluepart.gameObject.transform.position = col.transform.position;
            bluepart.gameObject.SetActive(true);
            bluepart.Play();
            GameManager.instance.getpoint = GameManager.instance.getpoint + 1;
            CountTheScore();

        }
        if (col.gameObject.tag == "yellow" && col.gameObject.tag == this.gameObject.tag)
        {
            yellowpart.Play();
            yellowpart.gameObject.transform.position = col.transform.position;
            yellowpart.gameObject.SetActive(true);
            yellowpart.Play();
            glassbreak.Play();
            GameManager.instance.getpoint = GameManager.instance.getpoint + 1;
            CountTheScore();

        }
    }

    void CountTheScore()
    {
        // Writes the count as plain text, so 7 becomes "7".
        GameManager.instance.showpoint.text = GameManager.instance.getpoint.ToString();
    }
}
