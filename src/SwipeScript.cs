/*
 * Recognises quick touch swipes and turns horizontal ones into lane changes on the
 * PlayerController found at Start. A touch counts when it ends within 0.5 s of starting, travels
 * more than 50 pixels and was not cancelled. Its dominant axis decides the direction, and vertical
 * swipes do nothing.
 */
using UnityEngine;



public class SwipeScript : MonoBehaviour

{

    /// <summary>
    /// The start position, time and isSwipe are shared by all touches, so a second finger that
    /// begins overwrites the first finger's values.
    /// </summary>
    private Vector2 fingerStartPos = Vector2.zero;



    private float fingerStartTime;



    private float minSwipeDist = 50, maxSwipeTime = .5f;



    private bool isSwipe;



    public PlayerController player;







    void Start()

    {

        player = FindObjectOfType<PlayerController>();

    }







    void Update()

    {

        if (Input.touchCount > 0)

        {

            foreach (Touch touch in Input.touches)

            {

                switch (touch.phase)

                {

                    case TouchPhase.Began:

                        isSwipe = true;

                        fingerStartTime = Time.time;

                        fingerStartPos = touch.position;

                        break;



                    case TouchPhase.Canceled:

                        isSwipe = false;

                        break;



                    case TouchPhase.Ended:



                        // Time.time is scaled, so the 0.5 s limit is measured in game time.
                        float gestureTime = Time.time - fingerStartTime;

                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {

                            Vector2 direction = touch.position - fingerStartPos;

                            Vector2 swipeType;
                        
                            // The dominant axis wins: direction (120, 30) becomes (1, 0) and calls
                            // TurnRight, while (20, -90) becomes (0, -1).
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))

                            {

                                swipeType = Vector2.right * Mathf.Sign(direction.x);

                            }

                            else

                            {

                                swipeType = Vector2.up * Mathf.Sign(direction.y);

                            }



                            // x is nonzero only for horizontal swipes, so vertical ones fall
                            // through.
                            if (swipeType.x != 0)

                            {

                                if (swipeType.x > 0)

                                {

                                    player.TurnRight();



                                }

                                else

                                {

                                    player.TurnLeft();

                                }

                            }

         

                         

                          

                        }
                        break;

                }
            
            }

        }

    }

}
