/*
 * Registers the storage prefab in Deployer.prefabList under CellType.Storage and places storages
 * facing R through Deployer.DeployObject.
 */
using System.Collections.Generic;
using UnityEngine;
using static Types;
using static Directions;

public class StorageDeployer : MonoBehaviour
{
    public Deployer deployer;
    public GameObject storagePrefab;

    void Start()
    {
        List<GameObject> storagePrefabs = new List<GameObject>();
        storagePrefabs.Add(null);
        storagePrefabs.Add(storagePrefab);

        // Index 0 stays null so StorageSubType values index the list directly, as
        // LoadFromSavedData expects.
        foreach (StorageSubType st in System.Enum.GetValues(typeof(StorageSubType)))
        {
            //For subType = 0, the prefab is null
            deployer.prefabList[(int)CellType.Storage].Add(storagePrefabs[(int)st]);
        }
    }
    public void DeployStorage(Vector3Int pos)
    {
        deployer.DeployObject(pos, storagePrefab, CellType.Storage, (int)StorageSubType.Default, DirectionType.R);
    }
}
