/*
 * Turns this object toward Target after the other updates of each frame. It snaps with LookAt, or
 * eases in when smooth is set, and does nothing while Target is null.
 */
using UnityEngine;



public class LookAtTargetController : MonoBehaviour

{

    public Transform Target;

    public bool smooth = true;

    public float damping = 6;



    void Start()

    {



    }



    void LateUpdate()

    {

        if (Target != null)

        {



            if (smooth)

            {

                Quaternion rotation = Quaternion.LookRotation(Target.position - transform.position);

                // t is deltaTime × damping: 0.0167 × 6 ≈ 0.1, so about a tenth of the remaining
                // angle closes each frame at 60 fps.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);


            }

            else

            {

                transform.LookAt(Target);

            }

        }



    }



}
