/*
 * Moves the RCC car sideways between three lanes on key or swipe input. TurnLeft and TurnRight
 * keep laneIndex within 1..3, set a sideways speed, steering and tilt, and block further turns
 * until WaitForEnd clears them 0.3 s later. Every Update forces the x velocity, eases the rotation
 * toward the tilt, eases x toward the current lane's midpoint and records the distance from the
 * spawn point.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityStandardAssets.CinematicEffects;

using UnityEngine.UI;



public class PlayerController : MonoBehaviour

{

    [HideInInspector]
    public float hr;

    [HideInInspector]
    public float zRotation;
    [HideInInspector]
    public float yRotation;

    [HideInInspector]
    public float timer;
    private Transform[] laneMidPoint;

    RCC_Camera cam;


    Rigidbody rb;

    [HideInInspector]
    public float distance;


    /// <summary>
    /// Starts at 2, the middle of three lanes, and stays within 1..3, so laneMidPoint[laneIndex -
    /// 1] reads entries 0 to 2.
    /// </summary>
    [HideInInspector]
    int laneIndex = 2;

    bool isreached = true;

    RCC_CarControllerV3 rcc;

    MotionBlur motionBlur;

    private void Start()
    {
        laneMidPoint = GameManager.instance.laneMidPoints;

        rcc = GetComponent<RCC_CarControllerV3>();
        rb = GetComponent<RCC_CarControllerV3>().rigid;
        yRotation = rb.rotation.y;
        zRotation = rb.rotation.z;
        cam = Camera.main.GetComponentInParent<RCC_Camera>();
        motionBlur = Camera.main.GetComponent<MotionBlur>();
    }
    void Update()
    {
        // Only x velocity is overwritten; y and z keep whatever the car controller produced.
        rb.velocity = new Vector3(hr,rb.velocity.y, rb.velocity.z);
        rb.transform.rotation = Quaternion.Lerp(rb.rotation, Quaternion.Euler(rb.rotation.eulerAngles.x, yRotation, zRotation), Time.deltaTime * 10f);

        // A lerp factor of 10 × deltaTime closes about a sixth of the remaining gap per frame at
        // 60 fps.
        rb.transform.position = Vector3.Lerp(rb.position, new Vector3(laneMidPoint[laneIndex - 1].position.x, rb.position.y, rb.position.z), Time.deltaTime * 10f);
       

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            TurnLeft();


        }
        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            TurnRight();


        }
        distance = Vector3.Distance(transform.position, GameManager.instance.playerInstantiatePoint.position);





    }


    public void TurnLeft()
    {
        // isreached stays false for 0.3 s after a turn, so input repeated within that window is
        // ignored.
        if (laneIndex < 3 && isreached)
        {


            laneIndex++;
            hr = -10;
            rcc.steerInput = -1;
            isreached = false;
            
            if (cam.cameraMode != RCC_Camera.CameraMode.WHEEL)
            {
                yRotation = -8;
                zRotation = -10f;
            }






            StartCoroutine(WaitForEnd());




        }
    }
    public void TurnRight()
    {
        if (laneIndex > 1 && isreached)
        {
            laneIndex--;
            hr = 10;
            

            
            if (cam.cameraMode != RCC_Camera.CameraMode.WHEEL)
            {
                
                yRotation = 8;
                zRotation = 10;
            }
            rcc.steerInput =1;

            isreached = false;
            StartCoroutine(WaitForEnd());




        }
    }
    IEnumerator WaitForEnd()
    {
        yield return new WaitForSeconds(0.3f);
        isreached = true;
        yRotation = 0;
        zRotation = 0;
        rcc.steerInput = 0;
        hr = 0;
       

    }



}
