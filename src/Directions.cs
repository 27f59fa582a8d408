/*
 * Converts between the directions L, T, R and B, their angles in degrees and their unit vectors,
 * and turns a direction or vector by a frame direction using lookup tables. DirectionMap,
 * DistanceMap and OffsetMap follow one rule, measured with the angles in DirectionToAngle: the R
 * and L rows leave the second direction unchanged, the T row turns it by +90 degrees and the B row
 * by +270 degrees. Gate types enter through GateToDirection and gate names through OffsetMap. Most
 * vector results are scaled by fraction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Directions
{
    
    /// <summary>
    /// Scale applied to the unit vectors from DistanceMap and OffsetMap, so a scaled offset has
    /// length 0.3.
    /// </summary>
    private static readonly float fraction = 0.3f;
    public enum DirectionType
    {
        /// <summary>
        /// N has no entry in DirectionToAngle, DirectionMap or DistanceMap, so passing it to those
        /// lookups throws KeyNotFoundException. It is the value GetDirectionForAngle and
        /// GateToDirection return when nothing matches.
        /// </summary>
        N = 0,
        L, T, R, B
    }
    /// <summary>
    /// The angles pair with the vectors in DistanceMap: R at 0 goes with Vector3.right and T at 90
    /// with Vector3.up.
    /// </summary>
    private static readonly Dictionary<DirectionType, float> DirectionToAngle = new()
    {
        { DirectionType.L, 180 },
        { DirectionType.T, 90 },
        { DirectionType.R, 0 },
        { DirectionType.B, 270 }
    };
    

    public static float GetAngleForDirection(DirectionType dt)
    {
        return DirectionToAngle[dt];
    }
    /// <summary>
    /// Takes the nearest quarter turn in [0, 360), so 90.0001f finds T and 359.9999f finds R.
    /// </summary>
    public static DirectionType GetDirectionForAngle(float ang)
    {
        // Divides by 90, rounds to a whole count of quarter turns and folds negatives with the
        // double modulo, so -90 gives 270 and finds B. Exact ties such as 45 follow Mathf.Round to
        // the even count, giving 0 and R. If no value matches, as for NaN, FirstOrDefault yields a
        // default pair whose Key is N.
        return DirectionToAngle.FirstOrDefault(x => x.Value == (Mathf.Round(ang / 90) * 90 % 360 + 360) % 360).Key;
    }

    /// <summary>
    /// The row is the frame direction and the column is the direction to turn. For example,
    /// DirectionMap[T][R] is T because 0 plus 90 degrees is 90.
    /// </summary>
    private static readonly Dictionary<DirectionType, Dictionary<DirectionType, DirectionType>> DirectionMap = new()
    {
        { DirectionType.R, new Dictionary<DirectionType, DirectionType>
        {
            { DirectionType.R, DirectionType.R },
            { DirectionType.T, DirectionType.T },
            { DirectionType.L, DirectionType.L },
            { DirectionType.B, DirectionType.B }
        } },
        { DirectionType.L, new Dictionary<DirectionType, DirectionType>
        {
            { DirectionType.R, DirectionType.R },
            { DirectionType.T, DirectionType.T },
            { DirectionType.L, DirectionType.L },
            { DirectionType.B, DirectionType.B }
        } },
        { DirectionType.T, new Dictionary<DirectionType, DirectionType>
        {
            { DirectionType.R, DirectionType.T },
            { DirectionType.T, DirectionType.L },
            { DirectionType.L, DirectionType.B },
            { DirectionType.B, DirectionType.R }
        } },
        { DirectionType.B, new Dictionary<DirectionType, DirectionType>
        {
            { DirectionType.R, DirectionType.B },
            { DirectionType.T, DirectionType.R },
            { DirectionType.L, DirectionType.T },
            { DirectionType.B, DirectionType.L }
        } }
    };
    
    
    /// <summary>
    /// Same layout as DirectionMap but yields the unit vector of the turned direction. For example,
    /// DistanceMap[B][T] is Vector3.right because 90 plus 270 is 360, that is 0.
    /// </summary>
    private static readonly Dictionary<DirectionType, Dictionary<DirectionType,Vector3>> DistanceMap = new()
    {
    { DirectionType.R, new Dictionary<DirectionType, Vector3>
        {
            { DirectionType.R, Vector3.right },
            { DirectionType.T, Vector3.up },
            { DirectionType.L, Vector3.left },
            { DirectionType.B, Vector3.down }
        } },
        { DirectionType.L, new Dictionary<DirectionType, Vector3>
            {
                {DirectionType.R, Vector3.right },
                {DirectionType.T, Vector3.up },
                {DirectionType.L, Vector3.left },
                {DirectionType.B, Vector3.down }
            }
        },
        { DirectionType.T, new Dictionary<DirectionType, Vector3>
            {
                {DirectionType.R, Vector3.up },
                {DirectionType.T, Vector3.left },
                {DirectionType.L, Vector3.down },
                {DirectionType.B, Vector3.right }
            }
        },
        { DirectionType.B, new Dictionary<DirectionType, Vector3>
            {
                {DirectionType.R, Vector3.down },
                {DirectionType.T, Vector3.right },
                {DirectionType.L, Vector3.up },
                {DirectionType.B, Vector3.left }
            }
        }
    };

    /// <summary>
    /// Gives the same result as the first TargetDirectionFor overload. For example, (T, R) gives
    /// Vector3.up * 0.3 = (0, 0.3, 0).
    /// </summary>
    public static Vector3 LocalToWorldDistance(DirectionType localDir, DirectionType worldDir)
    {
        return DistanceMap[localDir][worldDir] * fraction;
    }
    /// <summary>
    /// Turns the cell direction by the direction read from the gate type's name, so TGate_t with R
    /// gives (0, 0.3, 0).
    /// </summary>
    public static Vector3 TargetDistanceFor(Gates.GateType gateType, DirectionType cellDirection)
    {
        return DistanceMap[GateToDirection(gateType)][cellDirection] * fraction;
    }
    /// <summary>
    /// For example, (B, L) gives T. N in either argument throws.
    /// </summary>
    public static DirectionType LocalToWorldDirection(DirectionType localDir, DirectionType worldDir)
    {
        return DirectionMap[localDir][worldDir];
    }
    
    public static Vector3 TargetDirectionFor(DirectionType localDir, DirectionType worldDir)
    {
        return DistanceMap[localDir][worldDir] * fraction;
    }
    /// <summary>
    /// Unlike TargetDistanceFor, returns the unit vector without the fraction scale, so RGate_t
    /// with T gives (0, 1, 0).
    /// </summary>
    public static Vector3 TargetDirectionFor(Gates.GateType gateType, DirectionType cellDirection)
    {
        return DistanceMap[GateToDirection(gateType)][cellDirection];
    }
    /// <summary>
    /// Checks the enum name for the capital letters L, T, R and B in that order and returns the
    /// first one found. The check is case-sensitive, so the lowercase suffixes and the lowercase t
    /// in "Gate" never match: RGate_b gives R and L0Gate_m gives L.
    /// </summary>
    private static DirectionType GateToDirection(Gates.GateType type)
    {
        if (type.ToString().Contains("L"))
            return DirectionType.L;

        if (type.ToString().Contains("T"))
            return DirectionType.T;

        if (type.ToString().Contains("R"))
            return DirectionType.R;

        if (type.ToString().Contains("B"))
            return DirectionType.B;

        return DirectionType.N;
    }

    /// <summary>
    /// Keyed by the gate names without a suffix, so any other string throws KeyNotFoundException in
    /// GetTargetOffset.
    /// </summary>
    private static readonly Dictionary<string,Dictionary<DirectionType,Vector3>> OffsetMap = new()
    {
        { "RGate", new Dictionary<DirectionType, Vector3>
            {
                { DirectionType.R, Vector3.right },
                { DirectionType.T, Vector3.up },
                { DirectionType.L, Vector3.left  },
                { DirectionType.B, Vector3.down }
            }
        },
        { "LGate" ,new Dictionary<DirectionType, Vector3>
            {
                { DirectionType.R, Vector3.right },
                { DirectionType.T, Vector3.up },
                { DirectionType.L, Vector3.left },
                { DirectionType.B, Vector3.down }
            }
        },
        { "TGate", new Dictionary<DirectionType, Vector3>
            {
                { DirectionType.R, Vector3.up },
                { DirectionType.T, Vector3.left},
                { DirectionType.L, Vector3.down },
                { DirectionType.B, Vector3.right }
            }
        },
        { "BGate", new Dictionary<DirectionType, Vector3>
            {
                { DirectionType.R, Vector3.down },
                { DirectionType.T, Vector3.right },
                { DirectionType.L, Vector3.up },
                { DirectionType.B, Vector3.left }
            }
        }
    };
    public static Vector3 GetTargetOffset(string gateName, DirectionType worldDir)
    {
        return OffsetMap[gateName][worldDir] * fraction;
    }

    /// <summary>
    /// Returns the name of the opposite gate. BGate and any unrecognized string, null included,
    /// fall to the default arm and give TGate.
    /// </summary>
    public static string GetEntryGateFor(string exitGate)
    {
        return exitGate switch
        {
            "RGate" => "LGate",
            "LGate" => "RGate",
            "TGate" => "BGate",
            _ => "TGate"
        };
    }
}
