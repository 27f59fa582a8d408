/*
 * Registers the five bucket prefabs with the shared Deployer and offers one placement call per
 * color. Each call passes its prefab and subtype to the deployer, facing right.
 */
using System.Collections.Generic;
using UnityEngine;
using static Directions;
using static Types;

public class BucketDeployer : MonoBehaviour
{
    public Deployer deployer;

    public GameObject red_Prefab;
    public GameObject green_Prefab;
    public GameObject blue_Prefab;
    public GameObject black_Prefab;
    public GameObject white_Prefab;

    void Start()
    {
        // Slot 0 is null so that list position equals the BucketSubType value cast to int. The
        // loop below reads bucketPrefabs[i] for each enum value i, so those values must be indexes
        // into this six-entry list.
        List<GameObject> bucketPrefabs = new()
        {
            null,
            red_Prefab,
            green_Prefab,
            blue_Prefab,
            black_Prefab,
            white_Prefab
        };

        foreach (int i in System.Enum.GetValues(typeof(BucketSubType)))
        {
            // Prefabs are appended to the deployer's Bucket list in enum order, one per subtype
            // value.
            deployer.prefabList[(int)CellType.Bucket].Add(bucketPrefabs[i]);
        }
    }

    internal void DeployRedBucket(Vector3Int pos)
    {
        DeployBucket(pos, red_Prefab, BucketSubType.Red);
    }

    internal void DeployGreenBucket(Vector3Int pos)
    {
        DeployBucket(pos, green_Prefab, BucketSubType.Green);
    }

    internal void DeployBlueBucket(Vector3Int pos)
    {
        DeployBucket(pos, blue_Prefab, BucketSubType.Blue);
    }

    internal void DeployBlackBucket(Vector3Int pos)
    {
        DeployBucket(pos, black_Prefab, BucketSubType.Black);
    }

    internal void DeployWhiteBucket(Vector3Int pos)
    {
        DeployBucket(pos, white_Prefab, BucketSubType.White);
    }

    internal void DeployBucket(Vector3Int pos, GameObject prefab, BucketSubType st)
    {
        // Every bucket is placed facing DirectionType.R, and its subtype travels as its int value.
        deployer.DeployObject(pos, prefab, CellType.Bucket, (int)st, DirectionType.R);
    }
}
