/*
 * After waitTime seconds of scaled time, loads sceneName asynchronously and yields each frame
 * until the load completes and the new scene replaces this one.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.SceneManagement;



public class SplashController : MonoBehaviour

{

    public string sceneName;

    public float waitTime;



    void Start()

    {

        StartCoroutine(WiatToLoadLevel());

    }



    IEnumerator WiatToLoadLevel()

    {

        yield return new WaitForSeconds(waitTime);

        AsyncOperation aSync = SceneManager.LoadSceneAsync(sceneName);



        while (!aSync.isDone)

        {

            yield return null;

        }

    }



}
