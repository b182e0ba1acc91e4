/*
 * Handles a simpler menu screen. Escape opens an exit dialog, and buttons quit, hide the dialog or
 * open store pages. The play button loads the gameplay scene asynchronously behind a loading
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class VehicleSelectionScript : MonoBehaviour
{
    public GameObject unlockDialog;
    public GameObject insufficientDialog;

    public GameObject loading;
    public GameObject Exit;
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Holding Escape reactivates the dialog every frame; ExitNo hides it.
        if (Input.GetKey(KeyCode.Escape))
        {
            Exit.SetActive(true);
        }
    }

    public void ExitNo()
    {
        Exit.SetActive(false);

    }
    public void ExitYes()
    {
        Application.Quit();
    }
    public void RateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.speedracer");
    }
    public void MoreApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }
    public void PlayButtonClick()
    {
        StartCoroutine(waiting());

    }
    IEnumerator waiting()
    {

        // Loading starts before the panel is shown, and the loop then yields each frame until the
        // scene is ready.
        AsyncOperation async = Application.LoadLevelAsync("GameColor3");
        loading.SetActive(true);
        while (!async.isDone)
        {
            yield return null;
        }

    }
}
