/*
 * Both Unity callbacks here are empty, so the component does nothing at runtime.
 */
using UnityEngine;



public class ScroolRectScroll : MonoBehaviour

{



    void Start()

    {



    }



    void Update()

    {



    }



}
