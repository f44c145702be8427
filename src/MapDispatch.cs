/*
 * Keeps visited maps on a stack where only the top map is active. EnterMap hides the current top,
 * activates the next map, records its entry point with z forced to 0, pushes it, then runs its
 * AfterEnter hooks. ExitMap pops the top and shows the map beneath; Reset pops every map, hiding
 * each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapDispatch : MonoBehaviour
{

    public Stack<MapManager> mapStack = new Stack<MapManager>();

    public void EnterMap(MapManager next, Vector3 pos)
    {
        if(mapStack.Count > 0)
        {
            MapManager current = mapStack.Peek();
            current.gameObject.SetActive(false);
        }
        next.gameObject.SetActive(true);
        next.enterPos = pos;
        next.enterPos.z = 0;
        Debug.Log($"enter {next.name} {next.enterPos}");
        this.mapStack.Push(next);
        next.AfterEnter();
    }

    public void ExitMap()
    {
        // Stack.Pop throws InvalidOperationException when empty, so each ExitMap must match an
        // earlier EnterMap.
        MapManager current = this.mapStack.Pop();
        Debug.Log($"exit {current.name} {current.enterPos}");
        current.gameObject.SetActive(false);
        if(this.mapStack != null && this.mapStack.Count > 0)
        {
            MapManager after = this.mapStack.Peek();
            if(after != null)
            {
                after.gameObject.SetActive(true);
            }
        }
        else
        {
            // When the popped map was the last, no map is reactivated and an error is logged.
            Debug.LogError("MapDispatch peek null on ExitMap");
        }
    }

    public void Reset()
    {
        while(this.mapStack.Count > 0)
        {
            var map = this.mapStack.Pop();
            map.gameObject.SetActive(false);
        }
    }
}
