/*
 * For each target cell, finds its local position on the map's Grid, shifts it half a cell right,
 * sets z to 0 and hands it to cfg to place under this transform.
 */
using System.Collections.Generic;
using UniRx.Async;
using UnityEngine;
using UnityEngine.Tilemaps;

using Random=UnityEngine.Random;
public class BoxSpawner : MonoBehaviour,IPutable
{
    public ChooseBoxCfg cfg;
    public List<Vector3Int> m_Targets;
    Vector3 offset=new Vector3(0.5f,0,0);
    public void PutOn(MapManager map)
    {
        var grid=map.GetComponent<Grid>();
        if(grid==null)
            return;
        foreach(var pos in m_Targets)
        {
            var p=grid.CellToLocal(pos)+offset;
            p.z=0;
            if(cfg!=null)
                cfg.PutOnMap(this.transform,p);
            else
                Debug.Log("---boxcfg null "+map.name);
        }
    }
    
}
