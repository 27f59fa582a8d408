/*
 * Base behaviour for the bucket, mixer and transporter agents. It tracks the pigment objects
 * inside a cell, spawns new pigments through the scene's Deployer, and builds gate child objects
 * with box colliders and GateKeeper components. Subclasses call InitAgent first in Start and then
 * InitGate for each gate. In each Update they call Resetter, which empties the cell and re-points
 * every gate when the parent's rotation yields a new direction. Mixers also keep the pigments on
 * their two input gates in l0Obj and l1Obj.
 */
using System.Collections.Generic;
using UnityEngine;
using static Types;
using static Directions;
using static Gates;

public class CellAgent : MonoBehaviour
{
    public List<GameObject> containedObjects;

    public DirectionType currentDirection;
    public DirectionType pastDirection;
    public Deployer deployer;

    public bool pause;

    public GameObject pigment;

    public Vector3 spawnPos;
    public float spawnTimer;
    public float elapsedTime;

    public CellType cellType;
    public GameObject l0Obj;
    public GameObject l1Obj;
    public TransporterSubType transporterSubType;



    protected void SpawnElement(Vector3 pos, Color color)
    {
        // Child 0 of the spawned object must carry a PigmentAgent. The pigment starts moving by
        // the RGate_b target distance for the current direction.
        GameObject pigmentObj = deployer.SpawnObject(pos, pigment, color);
        pigmentObj
            .transform
            .GetChild(0)
            .GetComponent<PigmentAgent>()
            .SetDistance(TargetDistanceFor(GateType.RGate_b, currentDirection));
    }

    protected void Resetter()
    {
        // On a direction change, the cell drops all its contents and gives each gate the new
        // direction, so later raycasts and target distances follow the turn.
        if (currentDirection != pastDirection)
        {
            pause = true;
            ResetCell();

            GateKeeper[] keepers = transform.GetComponentsInChildren<GateKeeper>();

            foreach (GateKeeper keeper in keepers)
            {
                keeper.cellDirection = currentDirection;
            }


            pastDirection = currentDirection;
            pause = false;
        }
    }

    public void ResetCell()
    {
        if (containedObjects.Count > 0)
        {
            // Copying before Clear lets the loop destroy objects without iterating the list being
            // emptied. Destroy takes effect at the end of the frame.
            List<GameObject> saveList = new(containedObjects);
            containedObjects.Clear();

            foreach (GameObject obj in saveList)
            {
                Destroy(obj);
            }
        }
    }

    public void AddObject(GameObject obj)
    {
        containedObjects.Add(obj);
    }

    public void RemoveObject(GameObject obj)
    {
        // Removing an object that is not in the list does nothing.
        if (containedObjects.Contains(obj))
        {
            containedObjects.Remove(obj);
        }
    }

    public void AddPigmentToMixer(GateType gateType, GameObject obj)
    {
        // Any gate type other than L0Gate_m lands in l1Obj, and a later call overwrites the
        // earlier object.
        if (gateType == GateType.L0Gate_m)
        {
            l0Obj = obj;
        }
        else
        {
            l1Obj = obj;
        }
    }

    public void InitGate(GateType gateType, GateSubType gateSubType, GateFunction gateFunction)
    {
        // The child is named "<gateType>-<gateSubType>", which is the name MixerAgent uses to find
        // its output gate.
        GameObject gateObj = new(gateType + "-" + gateSubType)
        {
            transform =
            {
                parent = transform,
                localPosition = Gates.SubGatePos(gateType, gateSubType)
            }
        };

        // A kinematic, never-sleeping body lets the gate's collider keep reporting contacts with
        // moving pigments without being pushed by them.
        Rigidbody2D rigidbody2D = gateObj.AddComponent<Rigidbody2D>();
        rigidbody2D.isKinematic = true;
        rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
        rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Discrete;

        BoxCollider2D collider2D = gateObj.AddComponent<BoxCollider2D>();
        // collider2D.transform is the gate object itself, so this resets the gate's local
        // rotation.
        collider2D.transform.localRotation = Quaternion.identity;
        collider2D.size = Gates.SubGateSize(gateType, gateSubType);
        collider2D.offset = Gates.SubGateOffset(gateType, gateSubType);

        GateKeeper gateKeeper = gateObj.AddComponent<GateKeeper>();
        gateKeeper.gateType = gateType;
        gateKeeper.gateSubType = gateSubType;
        gateKeeper.gateFunction = gateFunction;
        // The direction is copied once here, and Resetter updates it on later rotations.
        gateKeeper.cellDirection = currentDirection;
    }

    public void InitAgent()
    {
        // spawnPos starts at the cell's own position, and MixerAgent later moves it to its output
        // gate.
        spawnPos = transform.position;
        containedObjects = new();

        currentDirection = GetDirectionForAngle(transform.parent.localRotation.eulerAngles.z);
        pastDirection = currentDirection;

        // Requires a scene object named exactly Deployer that has a Deployer component.
        deployer = GameObject.Find("Deployer").GetComponent<Deployer>();

        pause = false;

        elapsedTime = 0f;
        spawnTimer = 3f;
    }
}
