/*
 * Each gate child of a cell reacts to pigments touching its collider. On enter it registers the
 * pigment with the cell (Entry or Both gates), marks itself occupied and stops the pigment. On
 * exit it unregisters the pigment (Exit or Both gates) and frees itself. While a pigment stays,
 * the gate raycasts toward the next gate along its cell's direction and, if that gate can take it,
 * sets the pigment moving, at most once per visit. Transporters with several exits cycle through
 * them in turn.
 */
using UnityEngine;
using static Directions;
using static Gates;
using static Types;

public class GateKeeper : MonoBehaviour
{
    public GateType gateType;
    public GateSubType gateSubType;
    public GateFunction gateFunction;
    public DirectionType cellDirection;

    public CellAgent cellAgent;
    /// <summary>
    /// Neighbouring gates read isFree before sending a pigment here. It is cleared on enter and set
    /// on exit, whatever the gate function.
    /// </summary>
    public bool isFree = true;
    /// <summary>
    /// Holds the next exit for transporters that alternate outputs. It persists between pigments,
    /// so successive pigments take different exits.
    /// </summary>
    public GateType gateSwitcher = GateType.RGate_t;
    /// <summary>
    /// Restored on exit, so each visit hands out at most one nonzero move.
    /// </summary>
    public bool checkStay = true;

    private void Start()
    {
        // Gates built by InitGate are children of their cell, so the owning CellAgent is found up
        // the hierarchy.
        cellAgent = transform.GetComponentInParent<CellAgent>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (gateFunction == GateFunction.Entry || gateFunction == GateFunction.Both)
        {
            // The pigment's collider sits on a child object, so the parent is what the cell stores
            // and later destroys.
            cellAgent.AddObject(collider.transform.parent.gameObject);
        }

        isFree = false;
        // Every entering pigment is halted until a stay check finds somewhere for it to go.
        collider.transform.GetComponent<PigmentAgent>().SetDistance(Vector3.zero);
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (gateFunction == GateFunction.Exit || gateFunction == GateFunction.Both)
        {
            cellAgent.RemoveObject(collider.transform.parent.gameObject);
        }

        isFree = true;
        checkStay = true;
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        Vector3 distance = Vector3.zero;

        if (checkStay)
        {

            if (cellAgent.cellType == CellType.Transporter)
            {
                distance = HandleTransporter(collider);
            }
            else if (cellAgent.cellType == CellType.Bucket)
            {
                distance = HandleBucket(collider);
            }
            else if (cellAgent.cellType == CellType.Mixer)
            {
                distance = HandleMixer(collider);
            }


            // A zero result means no target was available. checkStay stays true, so the check
            // reruns on the next stay callback while the pigment waits in place.
            if (distance != Vector3.zero)
            {
                checkStay = false;
                collider.transform.GetComponent<PigmentAgent>().SetDistance(distance);
            }
        }
    }

    private Vector3 HandleMixer(Collider2D collider)
    {
        GateKeeper keeper = TargetGateKeeper(gateType, collider);

        // On G0 of the two input gates, the pigment is only recorded as mixer input and the result
        // stays zero, so it waits there until MixerOperation destroys it.
        if (gateSubType == GateSubType.G0)
        {
            if (gateType == GateType.L0Gate_m || gateType == GateType.L1Gate_m)
            {
                cellAgent.AddPigmentToMixer(gateType, collider.transform.parent.gameObject);
            }

            // On G0 of RGate_m, the pigment moves only if the raycast gate is closer than 0.7
            // units, is an Entry gate and is free.
            if (gateType == GateType.RGate_m)
            {
                if (keeper == null) return Vector3.zero;

                // check, if pigment is on input slot and no other pigment is there
                if (Mathf.Abs(Vector3.Distance(transform.position, keeper.transform.position)) < 0.7f && keeper.gateFunction == GateFunction.Entry && keeper.isFree)
                {
                    return TargetDistanceFor(gateType, cellDirection);
                }
            }
        }
        // check other pigment can roll through
        else if (keeper != null && keeper.isFree)
        {
            // Any subgate other than G0 passes the pigment on whenever the next gate is free.
            return TargetDistanceFor(gateType, cellDirection);
        }

        return Vector3.zero;
    }

    private Vector3 HandleBucket(Collider2D collider)
    {
        GateKeeper keeper = TargetGateKeeper(gateType, collider);

        // Bucket G0 follows the same rule as the mixer's RGate_m G0: the target must be closer
        // than 0.7 units, an Entry gate and free.
        if (gateSubType == GateSubType.G0)
        {
            if (keeper != null)
            {
                if (Mathf.Abs(Vector3.Distance(transform.position, keeper.transform.position)) < 0.7f && keeper.gateFunction == GateFunction.Entry && keeper.isFree)
                {
                    return TargetDistanceFor(gateType, cellDirection);
                }
            }
        }
        // check other pigment can roll through
        else if (keeper != null && keeper.isFree)
        {
            return TargetDistanceFor(gateType, cellDirection);
        }

        return Vector3.zero;
    }

    private Vector3 HandleTransporter(Collider2D collider)
    {
        GateKeeper keeper = TargetGateKeeper(gateType, collider);

        if (gateSubType == GateSubType.G0)
        {
            if (gateType == GateType.LGate_t)
            {
                // Fixed routes re-target the raycast to their single exit. The TR, RB and TRB
                // routes use the current gateSwitcher and then advance it; for example, L_TRB
                // cycles R, B, T, R. If the chosen exit is busy, the next stay callback tries the
                // following exit, because gateSwitcher has already moved on.
                if (cellAgent.transporterSubType == TransporterSubType.L_R)
                {
                    keeper = TargetGateKeeper(GateType.RGate_t, collider);
                    gateSwitcher = GateType.RGate_t;
                }
                else if (cellAgent.transporterSubType == TransporterSubType.L_T)
                {
                    keeper = TargetGateKeeper(GateType.TGate_t, collider);
                    gateSwitcher = GateType.TGate_t;
                }
                else if (cellAgent.transporterSubType == TransporterSubType.L_B)
                {
                    keeper = TargetGateKeeper(GateType.BGate_t, collider);
                    gateSwitcher = GateType.BGate_t;
                }
                else if (cellAgent.transporterSubType == TransporterSubType.L_TR)
                {
                    keeper = TargetGateKeeper(gateSwitcher, collider);
                    gateSwitcher = (gateSwitcher == GateType.RGate_t) ? GateType.TGate_t : GateType.RGate_t;
                }
                else if (cellAgent.transporterSubType == TransporterSubType.L_RB)
                {
                    keeper = TargetGateKeeper(gateSwitcher, collider);
                    gateSwitcher = (gateSwitcher == GateType.RGate_t) ? GateType.BGate_t : GateType.RGate_t;
                }
                else if (cellAgent.transporterSubType == TransporterSubType.L_TRB)
                {
                    keeper = TargetGateKeeper(gateSwitcher, collider);
                    gateSwitcher = (gateSwitcher == GateType.RGate_t) ? GateType.BGate_t : (gateSwitcher == GateType.BGate_t) ? GateType.TGate_t : GateType.RGate_t;
                }

                // check other pigment can roll through
                if (keeper != null && keeper.isFree)
                {
                    // gateSwitcher has already advanced here, so the distance is taken for the exit
                    // the keeper just checked.
                    return TargetDistanceFor(keeper.gateType, cellDirection);
                }
            }
            else
            {
                // The other transporter gates apply the 0.7-unit, Entry and free test used by
                // buckets and mixers.
                if (keeper != null)
                {
                    // check, if pigment is on input slot and no other pigment is there
                    if (Mathf.Abs(Vector3.Distance(transform.position, keeper.transform.position)) < 0.7f && keeper.gateFunction == GateFunction.Entry && keeper.isFree)
                    {
                        return TargetDistanceFor(gateType, cellDirection);
                    }
                }
            }
        }
        // check other pigment can roll through
        else if (keeper != null && keeper.isFree)
        {
            return TargetDistanceFor(gateType, cellDirection);
        }

        return Vector3.zero;
    }

    public GateKeeper TargetGateKeeper(GateType gate, Collider2D collider2D)
    {
        // ray cast in direction of the positions of the gates
        Vector3 dir = TargetDirectionFor(gate, cellDirection);
        // The ray starts 0.07 units along the target direction from this gate's position.
        Collider2D collider = RayCast(transform.position + dir * 0.07f, dir);

        // Only BoxCollider2D hits count. A hit whose name contains Storage sends the pigment
        // straight on using this gate's own gateType rather than the gate argument. It then
        // returns null, so the caller itself returns zero.
        if (collider != null && collider.GetType() == typeof(BoxCollider2D))
        {
            if (collider.transform.name.Contains("Storage"))
            {
                collider2D.transform.GetComponent<PigmentAgent>().SetDistance(TargetDistanceFor(gateType, cellDirection));
                return null;
            }

            return collider.transform.GetComponent<GateKeeper>();
        }

        return null;
    }

    public Collider2D RayCast(Vector3 pos, Vector3 dir)
    {
        // Physics2D.Raycast with no distance has unlimited length, so the first collider anywhere
        // along the ray is returned, or null if nothing is hit.
        RaycastHit2D raycast = Physics2D.Raycast(pos, dir);

        if (raycast.collider != null)
        {
            return raycast.collider;
        }

        return default;
    }
}
