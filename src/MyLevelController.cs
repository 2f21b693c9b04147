using System.Collections.Generic;
using UnityEngine;

// The level's tally of kills: an entry for each enemy killed, telling how.
public class MyLevelController : MonoBehaviour
{
    public List<string> KillTypes = new List<string>();

    public void Kill_Enemy(string killType)
    {
        KillTypes.Add(killType);
    }
}
