/*
 * Turns this object each frame toward the last MapMarker found, destroying itself when none
 * remain; markers are gathered after the first frame ends, and a flag keeps Update idle until
 * then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LookAt : MonoBehaviour
{
    MapMarker[] _MapMarker;
    public int TempSize;
    bool TempSize_Flag;
    void Start()
    {
        StartCoroutine(Wait());
    }
    public void UpdateTarget(Transform target)
    {
        transform.LookAt(target);
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
       
        _MapMarker = FindObjectsOfType<MapMarker>();
        TempSize = _MapMarker.Length;
        TempSize_Flag = true;
       
    }

    void Update()
    {
        if(TempSize_Flag == true)
        {
            // If the last cached marker was destroyed, the scene is searched again so the object
            // faces the new last marker.
            if (TempSize > 0 && _MapMarker[TempSize - 1] == null)
            {
            _MapMarker = FindObjectsOfType<MapMarker>();
            TempSize = _MapMarker.Length;
            }

            if(TempSize > 0)
            {
                transform.LookAt(_MapMarker[TempSize - 1].transform);
            }
            else
            {
               Destroy(gameObject);
            }
        }
    }
}
