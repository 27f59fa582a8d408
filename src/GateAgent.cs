/*
 * Per-gate record of type, function and position; each new instance starts with free and checkStay
 * true and no Transform.
 */
using UnityEngine;

public class GateAgent
{
    public Gates.GateType type;
    public Gates.GateFunction function;
    public Vector3 pos;
    public bool free;
    public Transform obj;
    public bool checkStay;

    public GateAgent(Gates.GateType type, Gates.GateFunction function, Vector3 pos)
    {
        this.type = type;
        this.function = function;
        this.pos = pos;
        checkStay = true;
        free = true;
        obj = null;
    }
}
