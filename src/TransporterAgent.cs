/*
 * A transporter cell always builds an LGate_t plus one to three other gates, chosen by its
 * subtype. It copies the subtype into the base field that GateKeeper reads when routing pigments.
 * Each frame it only follows its parent's rotation through Resetter, and the gates themselves move
 * the pigments.
 */
using System.Collections.Generic;
using UnityEngine;
using static Directions;
using static Gates;
using static Types;

public class TransporterAgent : CellAgent
{

    public TransporterSubType tType;

    private void Start()
    {
        InitAgent();

        List<GateType> gates = new();
        // The checks are independent; if tType matches none of them, the list stays empty and no
        // gates are built.
        if (tType == TransporterSubType.L_R)
            gates = new() { GateType.LGate_t, GateType.RGate_t };

        if (tType == TransporterSubType.L_T)
            gates = new() { GateType.LGate_t, GateType.TGate_t };

        if (tType == TransporterSubType.L_B)
            gates = new() { GateType.LGate_t, GateType.BGate_t };

        if (tType == TransporterSubType.L_TR)
            gates = new() { GateType.LGate_t, GateType.TGate_t, GateType.RGate_t };

        if (tType == TransporterSubType.L_RB)
            gates = new() { GateType.LGate_t, GateType.RGate_t, GateType.BGate_t };

        if (tType == TransporterSubType.L_TRB)
            gates = new() { GateType.LGate_t, GateType.TGate_t, GateType.RGate_t, GateType.BGate_t };

        foreach (GateType gate in gates)
        {
            GateSubType[] subTypes = GateSubTypes(gate);
            foreach (GateSubType type in subTypes)
            {
                InitGate(gate, type, SubGateFunction(gate, type));
            }
        }

        // GateKeeper reads transporterSubType only during trigger stays, so setting it after the
        // gates are built is enough.
        transporterSubType = tType;
    }

    private void Update()
    {
        if (pause) return;

        currentDirection = GetDirectionForAngle(transform.parent.localRotation.eulerAngles.z);

        Resetter();
    }
}
