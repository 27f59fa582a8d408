/*
 * Keeps a sparse map from board cells to what occupies them and finds four-way paths across it.
 * Cells are keyed by x and y only: z is dropped on the way in and set to 0 on the way out. Reading
 * a cell that was never stored records it as None, so the map grows as it is queried. AStarSearch
 * finds neighbours through GetPositionOfNeighboursWithCType, which reads cell types through
 * GetFrMap, and GeneratePath turns the parent links it records into the returned list.
 */
using System.Collections.Generic;
using UnityEngine;
using Math = System.Math;
using static Types;

public class GridManager
{
    /// <summary>
    /// Holds only cells that were written or read. Lookups with newly built Coordinate keys rely on
    /// Coordinate's own equality and hashing.
    /// </summary>
    public Dictionary<Coordinate, CellType> grid;
    public GridManager()
    {
        grid = new Dictionary<Coordinate, CellType>();
    }

    //------------------map-------------------------

    public Coordinate Vector3IntToCoordinate(Vector3Int pos)
    {
        return new Coordinate(pos.x, pos.y);
    }
    /// <summary>
    /// Overwrites any existing entry, so a later placement at the same x and y replaces the earlier
    /// type whatever its z.
    /// </summary>
    public void AddToMap(Vector3Int pos, CellType ct)
    {
        Coordinate key = Vector3IntToCoordinate(pos);
        if (grid.ContainsKey(key))
        {
            grid[key] = ct;
        }
        else
        {
            grid.Add(key, ct);
        }
    }
    
    /// <summary>
    /// Never throws on a missing cell, because it first stores None for it; every read therefore
    /// adds an entry as a side effect.
    /// </summary>
    public CellType GetFrMap(Vector3Int pos)
    {
        Coordinate key = Vector3IntToCoordinate(pos);

        if (grid.ContainsKey(key) == false)
        {
            AddToMap(pos, CellType.None);
        }

        return grid[key];
    }

    /// <summary>
    /// Returns the four side cells, with no diagonals, in left, top, right, bottom order.
    /// </summary>
    public List<Coordinate> GetPositionOfNeighbours(Coordinate pos)
    {
        //left
        List <Coordinate> myNeighbours = new List<Coordinate>();

        myNeighbours.Add(new Coordinate((pos.x-1), (pos.y)));
        //top
        myNeighbours.Add(new Coordinate((pos.x),(pos.y+1)));


        //right
        myNeighbours.Add(new Coordinate((pos.x+1), (pos.y)));

        //bottom
        myNeighbours.Add(new Coordinate((pos.x), (pos.y - 1)));

        return myNeighbours;
    }

    /// <summary>
    /// Uses the same left, top, right, bottom order with z forced to 0. GetCTypeOfNeighbours and
    /// both GetPositionOfNeighboursWithCType overloads index their results by this order.
    /// </summary>
    public List<Vector3Int> GetPositionOfNeighbours(Vector3Int pos)
    {
        //left
        List<Vector3Int> myVector3IntNeighbours = new List<Vector3Int>();

        myVector3IntNeighbours.Add(new Vector3Int((pos.x - 1), (pos.y),0));
        //top
        myVector3IntNeighbours.Add(new Vector3Int((pos.x), (pos.y + 1),0));


        //right
        myVector3IntNeighbours.Add(new Vector3Int((pos.x + 1), (pos.y),0));

        //bottom
        myVector3IntNeighbours.Add(new Vector3Int((pos.x), (pos.y - 1),0));

        return myVector3IntNeighbours;
    }

    /// <summary>
    /// Each lookup goes through GetFrMap, so unknown neighbours are added to grid as None.
    /// </summary>
    public List<CellType> GetCTypeOfNeighbours(Vector3Int pos)
    {
        List <CellType> cTypes =new List<CellType>();
        foreach (var neighbour in GetPositionOfNeighbours(pos))
        {
            cTypes.Add(GetFrMap(neighbour));
        }

        return cTypes;
    }

    /// <summary>
    /// Indexes 0 to 3 of myCells are left, top, right and bottom. Results are grouped by the order
    /// of cTypes, then by direction, and a type listed twice adds its matches twice. Example: at
    /// (5,5) with {None, Bucket}, a Bucket on the right and nothing elsewhere gives (4,5), (5,6),
    /// (5,4), then (6,5).
    /// </summary>
    public List<Coordinate> GetPositionOfNeighboursWithCType(Coordinate pos, CellType[] cTypes)
    {
        List <CellType> myCells = GetCTypeOfNeighbours(new Vector3Int(pos.x, pos.y, 0));
        List<Coordinate> myPositions = new List<Coordinate>();

        foreach (var item in cTypes)
        {
            if (myCells[0] == item)
            {
                myPositions.Add(new Coordinate(pos.x - 1, pos.y));
            }
            if (myCells[1] == item)
            {
                myPositions.Add(new Coordinate(pos.x , pos.y + 1));
            }
            if (myCells[2] == item)
            {
                myPositions.Add(new Coordinate(pos.x +1, pos.y));
            }
            if (myCells[3] == item)
            {
                myPositions.Add(new Coordinate(pos.x, pos.y-1));
            }
        }

        return myPositions;
    }

    public List<Vector3Int> GetPositionOfNeighboursWithCType(Vector3Int pos, CellType[] cTypes)
    {
        List<CellType> myCells = GetCTypeOfNeighbours(pos);
        List<Vector3Int> myPositions = new List<Vector3Int>();

        foreach (var item in cTypes)
        {
            if (myCells[0] == item)
            {
                myPositions.Add(new Vector3Int(pos.x - 1, pos.y,0));
            }
            if (myCells[1] == item)
            {
                myPositions.Add(new Vector3Int(pos.x, pos.y + 1,0));
            }
            if (myCells[2] == item)
            {
                myPositions.Add(new Vector3Int(pos.x + 1, pos.y,0));
            }
            if (myCells[3] == item)
            {
                myPositions.Add(new Vector3Int(pos.x, pos.y - 1,0));
            }
        }

        return myPositions;
    }

    /// <summary>
    /// Returns the route from endPos back to startPos with both ends included. It returns only
    /// startPos when the two are the same cell, and an empty list when the end is never reached.
    /// </summary>
    public List<Vector3Int> AStarSearch(Vector3Int startPos, Vector3Int endPos)
    {
        
        // initializing the four main variables
        Coordinate startState = Vector3IntToCoordinate(startPos);
        Coordinate endState = Vector3IntToCoordinate(endPos);

        List<Vector3Int> path = new List<Vector3Int>();
        // Only empty, bucket and mixer cells can be walked, and cells that were never stored
        // count as None. An end cell of any other type is never queued, so it is never reached:
        // the path is empty at once, rather than searching a map that grows as it is read.
        CellType[] cellTypes = {CellType.None, CellType.Bucket, CellType.Mixer };
        if (System.Array.IndexOf(cellTypes, GetFrMap(endPos)) < 0) return path;
        // Every cell outside the box around the start, the end and the cells that can't be walked
        // is free, so a path that strays further can run along the box's rim instead: the search
        // keeps within one cell of the box, and ends when the end is walled in.
        int minX = Math.Min(startPos.x, endPos.x), maxX = Math.Max(startPos.x, endPos.x);
        int minY = Math.Min(startPos.y, endPos.y), maxY = Math.Max(startPos.y, endPos.y);
        foreach (var cell in grid)
        {
            if (System.Array.IndexOf(cellTypes, cell.Value) >= 0) continue;
            minX = Math.Min(minX, cell.Key.x); maxX = Math.Max(maxX, cell.Key.x);
            minY = Math.Min(minY, cell.Key.y); maxY = Math.Max(maxY, cell.Key.y);
        }
        List<Coordinate> vertexList = new List<Coordinate>(); // the unexplored vertexes
        Dictionary<Coordinate, float> distanceMap = new Dictionary<Coordinate, float>(); // states and their currentDistance
                                                                                      // from source
        Dictionary<Coordinate, float> totalMap = new Dictionary<Coordinate, float>(); // states and their total distance from
                                                                                   // the end
        Dictionary<Coordinate, Coordinate> parentMap = new Dictionary<Coordinate, Coordinate>(); // children states and their
                                                                                          // parent states


        vertexList.Add(startState); // initialize the priorityQueue with the source node
        // The start's estimate is 0 rather than its Manhattan distance; it is the only open
        // vertex, so it is taken first either way.
        totalMap.Add(startState, 0); // set d(startState) to 0
        distanceMap.Add(startState, 0); // set the distance of the source node to 0
        // This null parent is what stops GeneratePath at the start cell.
        parentMap.Add(startState, null); // setting the root's parent node to null


        while (vertexList.Count > 0) // while there are still unexplored vertices
        {

            // get and remove the top element from vertexList
            var stateToExplore = GetClosestVertex(vertexList, totalMap);
            vertexList.Remove(stateToExplore); 
            
            if (stateToExplore.Equals(endState))
            {

                path = GeneratePath(parentMap, stateToExplore);
                return path;

            }

            // for each node (child state) connected to the vertex
            foreach (Coordinate connectedState in GetPositionOfNeighboursWithCType(stateToExplore,cellTypes))
            {
                if (connectedState.x < minX - 1 || connectedState.x > maxX + 1 || connectedState.y < minY - 1 || connectedState.y > maxY + 1) continue;
                // Every step costs 1, so a distance counts the cells moved.
                var connectedStateDistance = distanceMap[stateToExplore] + 1; // the distance from the source to the child

                // A cell is queued again when it is first seen or when this route to it is
                // shorter; its distance, estimate and parent are then replaced.
                if (!distanceMap.ContainsKey(connectedState) || connectedStateDistance < distanceMap[connectedState])// if the child state has not been explored yet (there is no map where we can check currentDistance between source and child state)
                {
                    distanceMap[connectedState] = connectedStateDistance; // Store the new distance.
                    // The estimate is steps so far plus the Manhattan distance to the end.
                    // Example: reaching (1,0) in 1 step with the end at (3,2) gives 1 + 4 = 5.
                    float estimatedTotalDistance = connectedStateDistance + ManhattanDistance(endState, connectedState); // Estimate the distance.


                    vertexList.Add(connectedState); 
                    totalMap[connectedState] = estimatedTotalDistance;

                    parentMap[connectedState] = stateToExplore; // the children to which we travel are parents to their own children state
                }
            }
        }
        
        return path;
    }
       
    /// <summary>
    /// Scans the whole list for the lowest estimate, and a tie keeps the earlier entry. Every
    /// vertex in the list must have an entry in the map passed in.
    /// </summary>
    private static Coordinate GetClosestVertex(List<Coordinate> list, Dictionary<Coordinate, float> distanceMap)
    {
        Coordinate closestVertex = list[0];
        
        foreach (var vertex in list)
        {
            if (distanceMap[vertex] < distanceMap[closestVertex])
            {
                closestVertex = vertex;
            }
        }
        return closestVertex;
    }

    /// <summary>
    /// Adds the absolute x and y differences; for example, (3,1) to (0,0) gives 4. On a four-way
    /// grid with unit steps it never exceeds the true step count.
    /// </summary>
    private static float ManhattanDistance(Coordinate endPos, Coordinate point)
    {
        return Math.Abs(endPos.x - point.x) + Math.Abs(endPos.y - point.y);
    }

    /// <summary>
    /// Follows parent links from endState until it reaches a null parent or a cell with no recorded
    /// parent, so the list runs from end to start. Example: (2,0)→(1,0)→(0,0)→null gives
    /// [(2,0),(1,0),(0,0)].
    /// </summary>
    public static List<Vector3Int> GeneratePath(Dictionary<Coordinate, Coordinate> parentMap, Coordinate endState)
    {
        var path = new List<Vector3Int>();
        for (var state = endState; state != null && parentMap.ContainsKey(state); state = parentMap[state])
        {
            path.Add(new Vector3Int(state.x,state.y,0));
        }
        return path;
    }

}
