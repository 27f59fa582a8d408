/*
 * Holds a fixed table of the sub-gates of each gate type, each with a position, a size, an offset
 * and a function, and exposes lookups by type and sub-type. Every lookup indexes the table
 * directly, so asking for a sub-type that a type lacks throws KeyNotFoundException; TGate_t, for
 * example, has no G3. GateAttribute is the record stored for each sub-gate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Gates
{
    public enum GateSubType
    {
        G0, G1, G2, G3,
    }
    public enum GateType
    {
        /// <summary>
        /// Directions.GateToDirection reads the capital letter before "Gate" to pick a direction,
        /// so renaming these changes that mapping.
        /// </summary>
        LGate_t, TGate_t, RGate_t, BGate_t,
        L0Gate_m, L1Gate_m,
        RGate_m, RGate_b,
    }
    public enum GateFunction
    {
        None, Entry, Exit, Both
    }
    
    /// <summary>
    /// Sub-gates of the _t types sit 0.15 apart along one axis: RGate_t runs from x = 0.45 to 0.15
    /// and LGate_t from 0 to -0.45. Types along x have size (0.01, 0.06) and the T and B types have
    /// (0.06, 0.01). Only LGate_t G0 has a non-zero offset, (0.02, 0). The _m types sit at y = 0.25
    /// or -0.25, and RGate_b has a single Both sub-gate at x = 0.45.
    /// </summary>
    private static readonly Dictionary<GateType, Dictionary<GateSubType, GateAttribute>> gateDict = new()
        {
            { GateType.LGate_t, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(0.0f, 0f, 0f), new Vector2(0.01f,0.06f), new Vector2(.02f, 0)) },
                    { GateSubType.G1, new GateAttribute(new Vector3(-0.15f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                    { GateSubType.G2, new GateAttribute(new Vector3(-0.3f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                    { GateSubType.G3, new GateAttribute(new Vector3(-0.45f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Entry) }
                }
            },
            { GateType.TGate_t, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(0.0f, .45f, 0f), new Vector2(0.06f,0.01f), Vector2.zero, GateFunction.Exit) },
                    { GateSubType.G1, new GateAttribute(new Vector3(0.0f, .30f, 0f), new Vector2(0.06f,0.01f), Vector2.zero) },
                    { GateSubType.G2, new GateAttribute(new Vector3(0.0f, .15f, 0f), new Vector2(0.06f,0.01f), Vector2.zero) },
                }
            },
            { GateType.RGate_t, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(.45f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Exit) },
                    { GateSubType.G1, new GateAttribute(new Vector3(.30f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                    { GateSubType.G2, new GateAttribute(new Vector3(.15f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                }
            },
            { GateType.BGate_t, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(0.0f, -.45f, 0f), new Vector2(0.06f,0.01f), Vector2.zero, GateFunction.Exit) },
                    { GateSubType.G1, new GateAttribute(new Vector3(0.0f, -.30f, 0f), new Vector2(0.06f,0.01f), Vector2.zero) },
                    { GateSubType.G2, new GateAttribute(new Vector3(0.0f, -.15f, 0f), new Vector2(0.06f,0.01f), Vector2.zero) },
                }
            },
            { GateType.L0Gate_m, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(-.3f, .25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                    { GateSubType.G1, new GateAttribute(new Vector3(-.45f, .25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Entry) }
                }
            },
            { GateType.L1Gate_m, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(-.3f, -.25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero) },
                    { GateSubType.G1, new GateAttribute(new Vector3(-.45f, -.25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Entry) }
                }
            },
            { GateType.RGate_m, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(.45f, -.25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Exit) },
                    { GateSubType.G1, new GateAttribute(new Vector3(.30f, -.25f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Entry) }
                }
            },
            { GateType.RGate_b, new Dictionary<GateSubType, GateAttribute>
                {
                    { GateSubType.G0, new GateAttribute(new Vector3(.45f, 0f, 0f), new Vector2(0.01f,0.06f), Vector2.zero, GateFunction.Both) },
                }
            },
        };
    
    /// <summary>
    /// Returns the sub-types present for the type, from one for RGate_b up to four for LGate_t.
    /// </summary>
    public static GateSubType[] GateSubTypes(GateType type)
    {
        return gateDict[type].Keys.ToArray();
    }
    public static Vector3 SubGatePos(GateType type, GateSubType subType)
    {
        return gateDict[type][subType].pos;
    }
    public static Vector2 SubGateSize(GateType type, GateSubType subType)
    {
        return gateDict[type][subType].size;
    }
    public static Vector2 SubGateOffset(GateType type, GateSubType subType)
    {
        return gateDict[type][subType].offset;
    }
    /// <summary>
    /// In each _t type, only the sub-gate 0.45 from the center has a function other than None: Exit
    /// for TGate_t, RGate_t and BGate_t, and Entry for LGate_t.
    /// </summary>
    public static GateFunction SubGateFunction(GateType type, GateSubType subType)
    {
        return gateDict[type][subType].function;
    }
}

public class GateAttribute
{
    public Vector3 pos;
    public Vector2 size;
    public Vector2 offset;
    public Gates.GateFunction function;
    
    /// <summary>
    /// The function argument is optional and defaults to None, which is what most table entries
    /// use.
    /// </summary>
    public GateAttribute(Vector3 pos, Vector2 size, Vector2 offset, Gates.GateFunction function = Gates.GateFunction.None)
    {
        this.pos = pos;
        this.size = size;
        this.offset = offset;
        this.function = function;
    }
}
