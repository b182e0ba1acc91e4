/*
 * Orbits the camera around target at a fixed distance, spinning slowly on its own and following
 * the mouse while a drag is in progress. Start seeds the yaw x and pitch y from the current
 * rotation. It also hooks Drag and EndDrag callbacks onto the first EventTrigger found in the
 * scene, and these toggle isDrag. Each Update builds a rotation from x and y and places the camera
 * behind target along it.
 */
using UnityEngine;


using UnityEngine.EventSystems;



public class MouseOrbitScript : MonoBehaviour

{



    public float distance = 10f;



    public float xSpeed = 250f;

    public float ySpeed = 120f;



    public float yMinLimit = -20;

    public float yMaxLimit = 80;



    public Transform target;



    public bool isDrag;



    public Quaternion rotation;



    public Vector3 position;





    float x = 0.0f;

    float y = 0.0f;



    private Camera cam;



    private Event mouseEvent;



    private void Start()

    {

        Vector3 angles = transform.eulerAngles;

        x = angles.y;

        y = angles.x;



        HandleDragEvent();



        cam = gameObject.GetComponent<Camera>();



        // Make the rigid body not change rotation

        if (GetComponent<Rigidbody>())

        {

            GetComponent<Rigidbody>().freezeRotation = true;

        }

        // Sets time scale to 1 whenever this camera starts, so the orbit runs even if time was
        // left paused.
        Time.timeScale = 1;

    }
    void Update()

    {



        if (isDrag)

        {

            // The 0.02 factor makes one axis unit turn xSpeed × 0.02 degrees, which is 5 with the
            // default 250.
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;

            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;



            y = ClampAngle(y, yMinLimit, yMaxLimit);

            rotation = Quaternion.Euler(y, x, 0);

            // Rotating (0, 0, -distance) puts the camera distance units behind target along its
            // view direction, so it faces target.
            position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;



            transform.rotation = rotation;

            transform.position = position;

        }

        else

        {

            // The idle spin is 0.1 × xSpeed × 0.02 degrees per frame, 0.5 with the default 250, so
            // its speed follows the frame rate.
            x += 0.1f * xSpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            rotation = Quaternion.Euler(y, x, 0);

            position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;



            transform.rotation = rotation;

            transform.position = position;

        }





    }



    private float ClampAngle(float angle, float min, float max)

    {



        // Wraps the angle once toward -360..360 and then clamps it: y = -370 becomes -10, which
        // stays inside the default -20..80.
        if (angle < -360F)

            angle += 360F;



        if (angle > 360F)

            angle -= 360F;



        return Mathf.Clamp(angle, min, max);

    }



    public void HandleDragEvent()

    {

        EventTrigger trigger = FindObjectOfType<EventTrigger>();

        EventTrigger.Entry dragEntry = new EventTrigger.Entry();

        EventTrigger.Entry endDragEntry = new EventTrigger.Entry();

        dragEntry.eventID = EventTriggerType.Drag;

        endDragEntry.eventID = EventTriggerType.EndDrag;

        dragEntry.callback.AddListener((data) => { OnPointerDrag((PointerEventData)data); });

        endDragEntry.callback.AddListener((data) => { OnEndDrag((PointerEventData)data); });

        trigger.triggers.Add(dragEntry);

        trigger.triggers.Add(endDragEntry);

    }



    public void OnPointerDrag(PointerEventData eventData)

    {

        Debug.Log("Drag");

        isDrag = true;

    }



    public void OnEndDrag(PointerEventData eventData)

    {

        isDrag = false;

    }

}
