/*
 * Scene singleton that picks the player vehicle, loads saved data, counts points and runs the
 * pause, restart, game-over and menu flows. Awake publishes instance and activates the vehicle
 * chosen by the "Vehicle" PlayerPrefs entry. Start loads PlayerData through DataManager and
 * exposes that vehicle as player for other scripts. Pausing sets Time.timeScale and
 * AudioListener.volume to 0, and resume, restart and menu set them back to 1.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;



public class GameManager : MonoBehaviour



{

    public GameObject loader;







    public GameObject[] carselect;



    public GameObject loading;



    public GameObject pausePanel;



    public GameObject fpsEnding;



    public Text showpoint;



    public int getpoint;



    public Transform playerInstantiatePoint;



    public Transform[] laneMidPoints;

    [HideInInspector]

    public int vehicleindex;

    [HideInInspector]

    public bool isGameOver;

    [HideInInspector]

    public bool isStopCounter;

    [HideInInspector]
    public bool ispause;

    public int hitCounter;

    [HideInInspector]

    public GameObject player;

    public GameObject GameOverDialog;





    PlayerController playerController;

    public int laneIndex = 1;



    [HideInInspector]

    public int score;



    [HideInInspector]

    public PlayerData data;

    public static GameManager Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public static GameManager instance;





    private void Awake()

    {

        instance = this;
        // The stored value is 1-based: 1 selects carselect[0], so it must lie between 1 and
        // carselect.Length.
        loader = carselect[PlayerPrefs.GetInt("Vehicle") - 1];
        loader.SetActive(true);

    }



    void Start()

    {



        data = DataManager.Instance.Load();



        Initialization();



    }



    void Update()

    {
    }

    #region Enumerator



    private IEnumerator CounterCoroutine()

    {

        yield return new WaitForSeconds(2);

        isStopCounter = false;

    }







    #endregion





    private void Initialization()

    {

        // player refers to the same object Awake activated from carselect.
        player = loader;

    }



    public void PointIncremnt()

    {

        // Each coin adds 10, and the total is added to the saved earnings in GameOver.
        getpoint += 10;





    }



    public void Save()

    {

        DataManager.Instance.Save(data);

    }



    public void PauseButtonClick()

    {

        AudioListener.volume = 0f;

        Time.timeScale = 0;
        
ispause = true;   
        pausePanel.SetActive(true);

        instance.GameOverDialog.SetActive(false);

    }



    public void RestartButton()

    {
        AudioListener.volume = 1;
        // Time scale is restored before the coroutine starts because WaitForSeconds counts scaled
        // time and would not finish while paused.
        Time.timeScale = 1;
        StartCoroutine(waiting());


    }

    IEnumerator waiting()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(Application.loadedLevel);
        loading.SetActive(true);
    }
    public void GameOver()

    {

        // Points are added to the persistent total and saved before the 1.5 s dialog delay begins.
        data.totalEarning += getpoint;

        Save();
        
showpoint.text = getpoint.ToString();







        StartCoroutine(ShowGameOverDialog());



    }



    IEnumerator ShowGameOverDialog()

    {

        yield return new WaitForSeconds(1.5f);

        GameOverDialog.SetActive(true);

    }



    public void MEnu()

    {

        AudioListener.volume = 1;



        StartCoroutine(waitingMenu());
    }





    IEnumerator waitingMenu()

        {
        AsyncOperation async = Application.LoadLevelAsync("MainMenu");

        // Unpausing here lets a load started from the pause menu proceed; the loop then yields
        // once per frame until loading finishes.
        Time.timeScale = 1;
        loading.SetActive(true);
        while (!async.isDone)
        {



            yield return null;
        }
 


    }

    public void ResumeButton()

    {

        AudioListener.volume = 1f;

        Time.timeScale = 1f;
       
        ispause = false;
 

        pausePanel.SetActive(false);

    }


    IEnumerator CountTo(int target)

    {

        float timer = 0;

        while (timer < 0.2f)

        {
         
            float progress = timer / 0.2f;

            // Counts score up over 0.2 s: with target 100, at timer 0.1 progress is 0.5 and score
            // is 50. The assignment after the loop makes score end exactly at target.
            score = (int)Mathf.Lerp(0, target, progress);



            yield return null;

            timer += Time.deltaTime;

        }

        score = target;



    }



    IEnumerator Loadmyloading()
    {
        // Waits 3 seconds of scaled time, so it only completes while time is running.
        yield return new WaitForSeconds(3f);
        loading.SetActive(true);
        Time.timeScale = 1;
    }


}
