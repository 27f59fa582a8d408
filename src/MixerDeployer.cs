/*
 * Registers the four mixer prefabs in the shared Deployer.prefabList and places mixers through
 * Deployer.DeployObject. Each deploy method only picks the prefab and subtype, and mixers always
 * face R.
 */
using System.Collections.Generic;
using UnityEngine;
using static Types;
using static Directions;

public class MixerDeployer : MonoBehaviour
{
    public Deployer deployer;
    public GameObject plus_Prefab;
    public GameObject minus_Prefab;
    public GameObject multiply_Prefab;
    public GameObject divide_Prefab;

    void Start()
    {
        List<GameObject> mixerPrefabs = new List<GameObject>();
        mixerPrefabs.Add(null);
        mixerPrefabs.Add(plus_Prefab);
        mixerPrefabs.Add(minus_Prefab);
        mixerPrefabs.Add(multiply_Prefab);
        mixerPrefabs.Add(divide_Prefab);

        // Enum.GetValues returns values sorted by number, so each prefab lands at its subtype's
        // index only while MixerSubType runs 0 to 4 with no gaps, matching mixerPrefabs.
        foreach (MixerSubType st in System.Enum.GetValues(typeof(MixerSubType)))
        {
            //For subType = 0, the prefab is null
            deployer.prefabList[(int)CellType.Mixer].Add(mixerPrefabs[(int)st]);
        }
    }

    public void DeployPlusMixer(Vector3Int pos)
    {
        DeployMixer(pos, plus_Prefab, MixerSubType.Plus);
    }
    public void DeployMinusMixer(Vector3Int pos)
    {
        DeployMixer(pos, minus_Prefab, MixerSubType.Minus);
    }
    public void DeployMultiplyMixer(Vector3Int pos)
    {
        DeployMixer(pos, multiply_Prefab, MixerSubType.Multiply);
    }
    public void DeployDivideMixer(Vector3Int pos)
    {
        DeployMixer(pos, divide_Prefab, MixerSubType.Divide);
    }
    public void DeployMixer(Vector3Int pos, GameObject prefab,MixerSubType st)
    {
        // Placement fails quietly when any of the four cells is taken.
        deployer.DeployObject(pos, prefab, CellType.Mixer,(int) st,DirectionType.R);
    }
}
