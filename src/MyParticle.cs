/*
 * Reacts to coloured objects entering its trigger. An object whose tag matches this object's tag
 * is destroyed and replaced for half a second by a ball prefab of that colour. Any other red, blue
 * or yellow tag starts the level-fail routine, which after a short wait shows GameManager's
 * game-over dialog, hides the pause panel and stops time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyParticle : MonoBehaviour
{
    public static MyParticle instance;

    public GameObject blueball;
    public GameObject redball;
    public GameObject yellowball;

    /// <summary>
    /// The newest clone. Each DestroyClone removes the clone it was started with.
    /// </summary>
    GameObject clone;

    void Awake()
    {
        instance = this;
    }

    private void OnTriggerEnter(Collider other)
    {

        // A tag can equal only one colour, so at most one of the three blocks runs per contact;
        // other tags do nothing.
        if (other.gameObject.tag == "yellow")
        {
            if (other.gameObject.tag == this.gameObject.tag)
            {
                Destroy(other.gameObject);
                // The ball appears 1 unit above and 5 units back on z from the destroyed object,
                // so (2, 0, 30) gives (2, 1, 25).
                clone = Instantiate(yellowball, new Vector3(other.transform.position.x, other.transform.position.y + 1, other.transform.position.z - 5), Quaternion.identity);
                StartCoroutine(DestroyClone(clone));
                
            }
            else
            {
                StartCoroutine(levelfail());
            }


        }
        if (other.gameObject.tag == "blue")
        {
            if (other.gameObject.tag == this.gameObject.tag)
            {
                Destroy(other.gameObject);
                clone=Instantiate(blueball, new Vector3(other.transform.position.x, other.transform.position.y + 1, other.transform.position.z - 5), Quaternion.identity);
                StartCoroutine(DestroyClone(clone));
            }
            else
            {
            StartCoroutine(levelfail());
            }

        }
        if (other.gameObject.tag == "red")
        {
            if (other.gameObject.tag == this.gameObject.tag)
            {
                Destroy(other.gameObject);
                clone=Instantiate(redball, new Vector3(other.transform.position.x, other.transform.position.y + 1, other.transform.position.z - 5), Quaternion.identity);
                StartCoroutine(DestroyClone(clone));
            }
            else
            {
            StartCoroutine(levelfail());
            }
        }
    }
    IEnumerator DestroyClone(GameObject clone){
        yield return new WaitForSeconds(0.5f);
        Destroy(clone);
    }

    IEnumerator levelfail()
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("levelfailed");
        GameManager.instance.GameOverDialog.SetActive(true);
        GameManager.instance.pausePanel.SetActive(false);

        // With timeScale at 0, scaled WaitForSeconds delays such as the 0.5 second clone removal
        // no longer advance.
        Time.timeScale = 0;
    }

}
