/*
 * Bucket cells pick a fixed pigment color from their subtype, build their gate objects, then each
 * frame follow the parent's rotation and drop a new pigment whenever the cell is empty and the
 * wait has passed. A rotation change goes through the inherited Resetter, which clears the cell
 * before spawning continues.
 */
using System.Collections.Generic;
using UnityEngine;
using static Directions;
using static Gates;
using static Types;

public class BucketAgent : CellAgent
{
    public BucketSubType bType;
    public Color color;

    /// <summary>
    /// If bType matches none of the five subtypes, color keeps its inspector value.
    /// </summary>
    private void Start()
    {
        if (bType == BucketSubType.Red)
        {
            color = Color.red;
        }
        else if (bType == BucketSubType.Green)
        {
            color = Color.green;
        }
        else if (bType == BucketSubType.Blue)
        {
            color = Color.blue;
        }
        else if (bType == BucketSubType.Black)
        {
            color = Color.black;
        }
        else if (bType == BucketSubType.White)
        {
            color = Color.white;
        }

        // InitAgent must run before the gates are built, because InitGate copies currentDirection,
        // which InitAgent reads from the parent's rotation.
        InitAgent();

        List<GateType> gates = new() { GateType.RGate_b };
        foreach (GateType gate in gates)
        {
            GateSubType[] subTypes = GateSubTypes(gate);
            foreach (GateSubType type in subTypes)
            {
                InitGate(gate, type, SubGateFunction(gate, type));
            }
        }
    }
    private void Update()
    {
        if (pause) return;

        currentDirection = GetDirectionForAngle(transform.parent.localRotation.eulerAngles.z);

        Resetter();

        SpawnFromBucket();
    }

    private void SpawnFromBucket()
    {
        elapsedTime += Time.deltaTime;

        // Both conditions must hold: the cell is empty and more than spawnTimer seconds (3 after
        // InitAgent) have passed. elapsedTime keeps growing while the cell is occupied, so a
        // pigment appears on the first frame the cell empties after the wait.
        if (containedObjects.Count == 0 && elapsedTime > spawnTimer)
        {
            SpawnElement(Vector3Int.FloorToInt(spawnPos), color);
            elapsedTime = 0f;
        }
    }
}
