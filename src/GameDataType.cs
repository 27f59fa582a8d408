/*
 * Flattens one placed piece into plain int fields, with the enums cast to numbers, so Unity's
 * serializer can save it.
 */
using System;
using static Types;
using UnityEngine;

[Serializable]
public class GameDataType
{
    public int x;
    public int y;
    public int z;
    public int direction;
    public int cellType;
    public int subType;
    public GameDataType(Vector3Int pos, Directions.DirectionType dir, CellType ct, int subType)
    {
        x = pos.x;
        y = pos.y;
        z = pos.z;
        direction = (int)dir;
        cellType = (int)ct;
        this.subType = subType;
    }
}
