/*
 * Forwards UI drag events to the MouseOrbitScript on the main camera, setting its isDrag flag on
 * each drag event and clearing it when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class EventSytemTest : EventTrigger
{
    MouseOrbitScript orbitScriopt;
    // Start is called before the first frame update
    void Start()
    {
        orbitScriopt = Camera.main.GetComponent<MouseOrbitScript>();
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        orbitScriopt.isDrag = true;
        Debug.Log("Drag Started");
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        orbitScriopt.isDrag = false;
        Debug.Log("Drag End");
    }


}
