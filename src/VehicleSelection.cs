/*
 * Drives a vehicle-picking menu. One entry of vehicleList is shown at a time, and the left and
 * right buttons step through the list with wraparound. Each frame the main camera eases toward the
 * shown entry while the arrow buttons and a locked badge are refreshed. Lock state for each index
 * is read from PlayerPrefs keys, and the chosen index is written back to PlayerPrefs before the
 * gameplay scene loads. Panel switching, an exit dialog, a coin reward and store links are also
 * handled here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelection : MonoBehaviour
{
    public GameObject vehiclepanel;
    public GameObject playpanel;

    private Camera mainCamera;
    private bool isLocked;

    public Vector3 cameraOffset;
    public GameObject lockedImage;

    public int activeObjectIdx = 0;

    public GameObject rightButton;
    public GameObject leftButton;
    public GameObject[] vehicleList;
    public GameObject[] vehicles;
    int i;
    /// <summary>
    /// Set in Awake, so it points at whichever instance awoke most recently.
    /// </summary>
    public static VehicleSelection instance;
    public GameObject loading;
    public bool check;
    public GameObject exitdialoge;
    void Awake()
    {
        instance = this;
        // Cached once, and Update moves this camera every frame, so the scene needs a camera
        // tagged MainCamera when this awakes.
        mainCamera = Camera.main;

    }

    // Use this for initialization
    public void Start()
    {

    }

    private void OnEnable()
    {
        // Shows the current entry without hiding the others.
        vehicleList[activeObjectIdx].SetActive(true);

        isLocked = false;
        // Marks the first vehicle as owned, which makes setLocks leave index 0 unlocked.
        PlayerPrefs.SetInt("Vehicle1", 1);
        // Saves the current index as the texture choice; the Next path updates only the Vehicle
        // key.
        PlayerPrefs.SetInt("texture", activeObjectIdx);

    }


    void Update()
    {
        // GetKey is true on every frame the key is held, so the dialog is reactivated each frame
        // until the key is released.
        if (Input.GetKey(KeyCode.Escape))
        {
            exitdialoge.SetActive(true);
        }
        // Passes the list's first and last indexes so that the arrow at an end is hidden.
        setLeftRightButtons(activeObjectIdx, 0, vehicleList.Length - 1);
        setLocks();
        // Each frame the camera covers 5 × deltaTime of the remaining gap toward a point 0.4 units
        // behind the vehicle along the camera's current forward, plus cameraOffset. At 60 fps that
        // is about 8% of the gap per frame, which gives an eased approach.
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, vehicleList[activeObjectIdx].transform.position + -mainCamera.transform.forward * 0.4f + cameraOffset, Time.deltaTime * 5);
        // Rotation is copied instantly rather than eased.
        mainCamera.transform.rotation = vehicleList[activeObjectIdx].transform.rotation;
    }

    /// <summary>
    /// if clicked left button 
    /// </summary>
    public void LeftFun()
    {

        activeObjectIdx--;
        // Wraps from the first entry to the last, so with five entries 0 becomes 4.
        if (activeObjectIdx < 0)
        {
            activeObjectIdx = vehicleList.Length - 1;
        }
        setGameObjectActive(vehicleList, activeObjectIdx);
    }
    /// <summary>
    /// if clicked right button
    /// </summary>
    public void RightFun()
    {
        Debug.Log(activeObjectIdx);
        activeObjectIdx++;
        if (activeObjectIdx >= vehicleList.Length)
        {
            activeObjectIdx = 0;
        }
        // Rebuilds visibility so that only the new index is shown in both arrays.
        setGameObjectActive(vehicleList, activeObjectIdx);
    }
    private void setLeftRightButtons(int number, int min, int max)
    {
        // With number 2 in the range 0..4 both arrows show; at 0 only the right arrow shows, and
        // at 4 only the left.
        if (number != min && number != max)
        {
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }
        if (number == min)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }
        if (number == max)
        {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }


    }

    public void givereward()
    {
        // GetInt returns 0 for a missing key, so the first reward sets the total to 50.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 50);
    }
    void setLocks()
    {
        {
            // Cleared first on each frame, then set again only when the shown index has a
            // PlayerPrefs flag of 0.
            lockedImage.SetActive(false);
            isLocked = false;
            // Only indexes 0 to 4 have lock keys, Vehicle1 to Vehicle5, each one above its index;
            // entries past index 4 always show as unlocked.
            if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 0)
            {
                lockedImage.SetActive(true);
                isLocked = true;
            }
            if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
            {
                lockedImage.SetActive(true);
                isLocked = true;
            }

            if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
            {
                lockedImage.SetActive(true);
                isLocked = true;
            }
            if (activeObjectIdx == 3 && PlayerPrefs.GetInt("Vehicle4") == 0)
            {
                lockedImage.SetActive(true);
                isLocked = true;
            }
            if (activeObjectIdx == 4 && PlayerPrefs.GetInt("Vehicle5") == 0)
            {
                lockedImage.SetActive(true);
                isLocked = true;
            }
        }

    }

    void setAllGameObjectFalse(GameObject[] mlist)
    {
        for (int a = 0; a < mlist.Length; a++)
        {
            mlist[a].gameObject.SetActive(false);
            // vehicles is indexed in step with mlist, so it must be at least as long.
            vehicles[a].SetActive(false);
        }
    }

    void setGameObjectActive(GameObject[] mlist, int n)
    {
        setAllGameObjectFalse(mlist);
        mlist[n].gameObject.SetActive(true);
        vehicles[n].SetActive(true);
    }


    public void BackButtonFun()
    {
        // check marks a pending scene change; only waitforback and waitforNext11 clear it.
        check = true;
        StartCoroutine(waitforback());
    }

    public void NextBtnFun()
    {
        // Hides the shown vehicle before the gameplay scene loads.
        vehicleList[activeObjectIdx].SetActive(false);
        check = true;
        StartCoroutine(waitforNext());

    }

    IEnumerator waitforback()
    {
        // The delay counts scaled time, so it depends on Time.timeScale.
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("MainMenu");
        check = false;
        StopCoroutine(waitforback());
    }
    IEnumerator waitforNext()
    {
        yield return new WaitForSeconds(0);
        // Stored one-based, so index 2 is saved as 3.
        PlayerPrefs.SetInt("Vehicle", activeObjectIdx + 1);
        AsyncOperation async = Application.LoadLevelAsync("GameColor3");
        Time.timeScale = 1;
        loading.SetActive(true);
        // Yields once per frame until loading finishes, keeping the loading panel up in the
        // meantime.
        while (!async.isDone)
        {
            yield return null;
        }
        StopCoroutine(waitforNext());
    }
    IEnumerator waitforNext11()
    {
        yield return new WaitForSeconds(1);
        PlayerPrefs.SetInt("Vehicle", activeObjectIdx + 1);
        PlayerPrefs.SetInt("texture", activeObjectIdx);
        check = false;
        StopCoroutine(waitforNext11());
    }

    public void PlaytheMod()
    {
        // Switches from the play panel to the vehicle panel; BackBtn does the reverse, and both
        // reset timeScale to 1.
        vehiclepanel.SetActive(true);
        playpanel.SetActive(false);
        Time.timeScale = 1;
    }


    public void ExitYesButton()
    {
        Application.Quit();
    }
    public void ExitNoButton()
    {
        exitdialoge.SetActive(false);
    }
    public void BackBtn()
    {
        playpanel.SetActive(true);
        vehiclepanel.SetActive(false);
        Time.timeScale = 1;
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.colorroad");
    }
    public void MoreAppsButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

    }
}
