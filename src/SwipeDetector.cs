/*
 * Turns horizontal swipes of the first touch into lane changes on the PlayerController found at
 * Start. The start position is recorded on Began. On Ended, horizontal travel greater than
 * minSwipeDistX triggers a turn in the direction of travel.
 */
using UnityEngine;



public class SwipeDetector : MonoBehaviour

{

    public float minSwipeDistY;

    public float minSwipeDistX;



    private Vector2 startPos;



    public PlayerController player;



    void Start()

    {

        player = FindObjectOfType<PlayerController>();

    }



    void Update()

    {



        if (Input.touchCount > 0)

        {

            Touch touch = Input.touches[0];



            switch (touch.phase)

            {

                case TouchPhase.Began:

                    startPos = touch.position;

                    break;



                case TouchPhase.Ended:

                    float swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;



                    if (swipeDistHorizontal > minSwipeDistX)

                    {

                        // Start x 100, end x 250 and minSwipeDistX 50 give 150 > 50 and sign +1,
                        // so a rightward swipe calls TurnRight; vertical travel plays no part.
                        float swipeValue = Mathf.Sign(touch.position.x - startPos.x);



                        if (swipeValue > 0)

                        {

                            player.TurnRight();

                          



                        }

                        else if (swipeValue < 0)

                        {

                            player.TurnLeft();

                          



                        }

                    }




                    break;

            }

        }

    }



}
