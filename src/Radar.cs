using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's radar: a blip for each target, kept on the target's position.
/// </summary>
public class Radar : MonoBehaviour
{
    public GameObject blipPrefab;
    List<GameObject> targets = new List<GameObject>();
    List<GameObject> blips = new List<GameObject>();

    public void createRadarObjects(GameObject target)
    {
        GameObject blip = Instantiate(blipPrefab) as GameObject;
        blip.SetActive(true);
        targets.Add(target);
        blips.Add(blip);
    }

    void Update()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            blips[i].transform.position = targets[i].transform.position;
        }
    }
}
