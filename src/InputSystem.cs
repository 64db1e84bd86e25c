/*
 * Turns mouse or touch input into firing and ship dragging. Every press makes every Spaceship fire
 * and raises countTaps; a press that is not over UI and lands on a ship that is not moving starts
 * a drag. The dragged ship follows the pointer at its grab offset until release, when
 * Hangar.CheckDropPosition resolves the drop and the garbage animator hides.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InputSystem : MonoBehaviour
{
    [SerializeField] Animator garbage;

    Spaceship[] playerShips;

    Vector3 offset;
    Transform dragable;

    /// <summary>
    /// Kept within 0..11; it rises by one per press and falls by one every 0.2 s, so five quick
    /// taps read 5 and fade to 0 in about a second.
    /// </summary>
    public static float countTaps;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        StartCoroutine(CheckTapCount());
    }

    IEnumerator CheckTapCount()
    {
        while (true)
        {
            countTaps--;

            countTaps = Mathf.Clamp(countTaps, 0, 11);

            yield return new WaitForSeconds(0.2f);
        }
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Firing ignores the UI check below, so presses on buttons also fire.
            playerShips = FindObjectsOfType<Spaceship>();

            foreach(Spaceship ship in playerShips)
            {
                ship.Fire();
            }

            countTaps++;
            countTaps = Mathf.Clamp(countTaps, 0, 11);
        }

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
        {
            // A zero-direction cast returns the collider under the pointer.
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 30);

            if (hit)
            {
                Spaceship ship = hit.transform.GetComponent<Spaceship>();

                if(ship != null && ship.IsMove() == false)
                {
                    // The offset keeps the grab point under the pointer instead of snapping the
                    // ship's center to it.
                    offset = hit.transform.position - mousePos;
                    dragable = hit.transform;

                    garbage.SetTrigger("Appear");
                }
            }
        }

        if (dragable)
        {
            dragable.position = mousePos + offset;

            if (Input.GetMouseButtonUp(0))
            {                
                Hangar.CheckDropPosition(dragable);
                dragable = null;

                garbage.SetTrigger("Hide");
            }
        }
    }

    /// <summary>This method will return true if the cursor is on the UI</summary> 
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        foreach(RaycastResult result in results)
        {
            if (result.gameObject.layer == 5)
            {
                return true;
            }
        }

        return false;

    }
}
