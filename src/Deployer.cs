/*
 * Places factory pieces on an integer grid as Unity objects and keeps three records of them in
 * step: the GridManager's cell-to-type map, gameData keyed by each piece's anchor cell, and
 * mixerDict for 2×2 mixers. DeployObject checks the footprint, builds a parent object named from
 * that footprint and records it. DeleteObject, the rotate methods and the lookups find an object
 * again by rebuilding that name and calling GameObject.Find. Sub-deployers fill prefabList per
 * cell type in their Start, and LoadFromSavedData uses it to rebuild a saved layout. Preview
 * markers live apart in tempObj and never enter the grid records.
 */
using System.Collections.Generic;
using UnityEngine;
using static Types;
using static Directions;

public class Deployer : MonoBehaviour
{
    public GridManager gMap;
    public ColorManager cMap;
    public int pigmentIndex;

    /// <summary>
    /// Preview markers keyed by cell; a position can appear only once, since Dictionary.Add throws
    /// on a repeated key.
    /// </summary>
    private Dictionary<Vector3Int, GameObject> tempObj;

    /// <summary>
    /// One record per placed piece, keyed by its anchor cell (for a mixer, the cell with the
    /// largest x and y of its block); these values are what GameData saves.
    /// </summary>
    public Dictionary<Vector3Int, GameDataType> gameData;
    /// <summary>
    /// Maps a mixer's generated name to its four cells, anchor first, so a mixer can be found from
    /// any of its cells.
    /// </summary>
    public Dictionary<string, List<Vector3Int>> mixerDict = new Dictionary<string, List<Vector3Int>>();

    /// <summary>
    /// Indexed first by (int)CellType, then by subtype number; Awake makes one empty inner list per
    /// CellType before the deployer components append to them in their Start.
    /// </summary>
    public List<List<GameObject>> prefabList;

    public GameObject gPrefab;

    void Awake()
    {
        prefabList = new List<List<GameObject>>();
        foreach (CellType ct in System.Enum.GetValues(typeof(CellType)))
        {
            prefabList.Add(new List<GameObject>());
        }
    }
    void Start()
    {
        gMap = new GridManager();
        cMap = new ColorManager();

        tempObj = new Dictionary<Vector3Int, GameObject>();
        gameData = new Dictionary<Vector3Int, GameDataType>();
        pigmentIndex = 0;
    }
    internal GameObject DeployObject(Vector3Int pos, GameObject prefab, CellType ct,int subType, DirectionType dir)
    {
        if (CellIsFree(pos,ct))
        { 
            // The name lists every footprint cell, so other methods can rebuild it and find the
            // object with GameObject.Find.
            GameObject obj = new GameObject(GenerateObjName(pos, ct));
            // The parent is a scene object named after the type plus "s", for example "Mixers"; if
            // none exists, Find returns null and this line throws.
            obj.transform.SetParent(GameObject.Find(ct.ToString() + "s").transform);
            // A mixer at pos covers pos and the three cells below and left of it, so shifting by
            // half a cell on x and y centres it on that block.
            if(ct == CellType.Mixer)
                obj.transform.localPosition = new Vector3(pos.x-0.5f , pos.y-0.5f, 0);
            else
                obj.transform.localPosition = pos; //Do not consider z-Axis to be dependent on Tilemap spot (for now)

            Instantiate(prefab, obj.transform);
            // The rotation is set on the parent, so the instantiated prefab child turns with it.
            obj.transform.rotation = Quaternion.Euler(0, 0, Directions.GetAngleForDirection(dir));

            //Data Save
            AddMetaData(pos, ct);
            // Keyed by pos, which for a mixer is the anchor, so callers that get some other mixer
            // cell must map it to the anchor first.
            gameData.Add(pos, new GameDataType(pos, dir, ct,subType));
            return obj;
        }
        // Null when any footprint cell is taken; nothing is created or recorded then.
        return null;
    }
    /// <summary>
    /// Any of a mixer's cells stands for its anchor cell, because the name is rebuilt from pos.
    /// </summary>
    public void DeleteObject(Vector3Int pos)
    {
        pos = AnchorCell(pos);
        CellType ct = gMap.GetFrMap(pos);
        // An empty cell is a no-op.
        if (ct != CellType.None)
        {
            GameObject obj = GameObject.Find(GenerateObjName(pos,ct));
            CellAgent agent = obj.GetComponentInChildren<CellAgent>();
            if (agent != null)
            {
                agent.ResetCell();
            }
            Destroy(obj);

            //Data removal
            DelMetaData(pos, ct);
            gameData.Remove(pos);
        }
    }

    public GameObject SpawnObject(Vector3 pos, GameObject prefab, Color color)
    {
        // pigmentIndex only grows, so each pigment spawned in a session gets a distinct name.
        GameObject obj = new GameObject("Pigment#" + pigmentIndex++);
        obj.transform.SetParent(GameObject.Find("Pigments").transform);
        obj.transform.position = pos;

        GameObject go = Instantiate(prefab, obj.transform);
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);

        //Color
        go.GetComponent<SpriteRenderer>().color = color;

        return obj;
    }

    /// <summary>
    /// Turns the piece 90° clockwise, then reads the resulting z angle back into gameData so the
    /// saved direction matches what is shown.
    /// </summary>
    public void RotateObjectToRight(Vector3Int pos)
    {
        pos = AnchorCell(pos);
        string objName = GetObjName(pos);
        // Null means the cell is empty, or it is a mixer cell not found in mixerDict, so nothing
        // turns.
        if (objName != null)
        {
            GameObject obj = GameObject.Find(objName);
            obj.transform.Rotate(0, 0, -90);
            gameData[pos].direction = (int)Directions.GetDirectionForAngle(obj.transform.eulerAngles.z);
        }
    }
    /// <summary>
    /// Turns only the transform; gameData is left unchanged.
    /// </summary>
    public void RotateObjectToRight(GameObject obj)
    {
        if (obj != null)
        {
            obj.transform.Rotate(0, 0, -90);
        }
    }

    /// <summary>
    /// Same as RotateObjectToRight, but 90° counterclockwise.
    /// </summary>
    public void RotateObjectToLeft(Vector3Int pos)
    {
        pos = AnchorCell(pos);
        string objName = GetObjName(pos);
        if (objName != null)
        {
            GameObject obj = GameObject.Find(objName);
            obj.transform.Rotate(0, 0, 90);
            gameData[pos].direction = (int)Directions.GetDirectionForAngle(obj.transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// Markers are named by the current count, so names start again from Temp0 after
    /// DeleteTempObjects.
    /// </summary>
    public void DeployTempObject(Vector3Int pos, GameObject prefab)
    {
        GameObject obj = new GameObject("Temp" + tempObj.Count);
        obj.transform.SetParent(GameObject.Find("TempObjects").transform);
        obj.transform.localPosition = pos; //Do not consider z-Axis to be dependent on Tilemap spot (for now)

        Instantiate(prefab, obj.transform);
        tempObj.Add(pos, obj);
    }

    public void DeleteTempObjects()
    {
        foreach (GameObject i in tempObj.Values)
        {
            Destroy(i);
        }
        // Clearing after the destroy loop lets the next preview add the same positions again
        // without Add throwing.
        tempObj.Clear();
    }
    /// <summary>
    /// True only when every footprint cell reads None in the grid; for a mixer all four cells are
    /// checked.
    /// </summary>
    public bool CellIsFree(Vector3Int pos, CellType ct)
    {
        bool free = true;
        foreach (Vector3Int posTmp in GetObjPositionList(pos, ct))
        {
            if (GetFrMap(posTmp) != CellType.None) { free = false; }
        }
        return free;
    }
    /// <summary>
    /// Footprint of a piece placed at pos: a mixer takes pos, the cell below, the cell to the left
    /// and the diagonal cell down-left; any other type takes pos alone. The anchor is always first.
    /// </summary>
    private List<Vector3Int> GetObjPositionList(Vector3Int pos, CellType ct)
    {
        if (ct == CellType.Mixer)
        {
            List<Vector3Int> mixPos = new List<Vector3Int>();
            mixPos.Add(pos);
            mixPos.Add(new Vector3Int(pos.x, pos.y - 1, 0));
            mixPos.Add(new Vector3Int(pos.x - 1, pos.y, 0));
            mixPos.Add(new Vector3Int(pos.x - 1, pos.y - 1, 0));
            return mixPos;
        }
        else
        {
            List<Vector3Int> defaultPos = new List<Vector3Int>();
            defaultPos.Add(pos);
            return defaultPos;
        }
    }
    /// <summary>
    /// For a mixer at (3,4) this gives "Mixer - [3,4][3,3][2,4][2,3]"; a storage at (3,4) gives
    /// "Storage - [3,4]".
    /// </summary>
    public string GenerateObjName(Vector3Int pos, CellType ct)
    {
        string name = ct.ToString() + " - ";
        foreach (Vector3Int posTmp in GetObjPositionList(pos, ct))
        {
            name += "[" + posTmp.x + "," + posTmp.y + "]";
        }
        return name;
    }

    public string GetObjName(Vector3Int pos)
    {
        CellType ct = GetFrMap(pos);
        // A mixer's name depends on its anchor, not on pos, so the stored names are searched for
        // "[x,y]"; the brackets keep (1,2) from matching a name that holds [11,2].
        if(ct == CellType.Mixer)
        {
            foreach (var objName in mixerDict.Keys)
            {
                if(objName.Contains("["+ pos.x + "," + pos.y + "]"))
                {
                    return objName;
                }
            }
            // No listed mixer covers pos.
            return null;
        }
        if (ct != CellType.None)
            return GenerateObjName(pos, ct);
        return null;
    }

    /// <summary>
    /// gameData holds a mixer under its anchor, the first cell of its mixerDict entry; any other
    /// cell is its own anchor.
    /// </summary>
    private Vector3Int AnchorCell(Vector3Int pos)
    {
        string objName = GetObjName(pos);
        // Example: for the mixer above, pos (2,3) finds its name and returns (3,4); a non-mixer
        // name is never a key, so pos comes back unchanged.
        return objName != null && mixerDict.ContainsKey(objName) ? mixerDict[objName][0] : pos;
    }

    /// <summary>
    /// Marks every footprint cell with the type; a mixer also gets its mixerDict entry, and that
    /// Add throws if the same name is already there.
    /// </summary>
    private void AddMetaData(Vector3Int pos, CellType ct)
    {
        foreach (Vector3Int objPos in GetObjPositionList(pos, ct))
        {
            gMap.AddToMap(objPos, ct);
        }
        if (ct == CellType.Mixer)
            mixerDict.Add(GenerateObjName(pos,ct), GetObjPositionList(pos,ct));
    }
    private void DelMetaData(Vector3Int pos, CellType ct)
    {
        foreach (Vector3Int objPos in GetObjPositionList(pos, ct))
        {
            // Cells are freed by writing None into the map rather than by removing them.
            gMap.AddToMap(objPos, CellType.None);
        }
        if (ct == CellType.Mixer)
            mixerDict.Remove(GenerateObjName(pos, ct));
    }
    public CellType GetFrMap(Vector3Int pos)
    {
        return gMap.GetFrMap(pos);
    }

    /// <summary>
    /// AStarSearch receives the end first and the start second; callers give start, then end.
    /// </summary>
    public List<Vector3Int> GetPath(Vector3Int startPos, Vector3Int endPos)
    {
        return gMap.AStarSearch(endPos, startPos);
    }
    /// <summary>
    /// Always four entries in NeighbourPositions order (left, up, right, down), with null for empty
    /// cells, so entry i belongs to position i of that list.
    /// </summary>
    public List<GameObject> NeighbourObjects(Vector3Int pos)
    {
        List<GameObject> l = new List<GameObject>();
        foreach (Vector3Int nPos in NeighbourPositions(pos))
        {
            l.Add(GetObjectFromGame(nPos));
        }
        return l;
    }
    public GameObject GetObjectFromGame(Vector3Int pos)
    {
        if (GetFrMap(pos) != CellType.None)
            return GameObject.Find(GetObjName(pos));
        return null;
    }
    public List<Vector3Int> NeighbourPositions(Vector3Int pos)
    {
        List<Vector3Int> l = new List<Vector3Int>();
        l.Add(new Vector3Int(pos.x - 1, pos.y, 0));
        l.Add(new Vector3Int(pos.x, pos.y+1, 0));
        l.Add(new Vector3Int(pos.x+1, pos.y, 0));
        l.Add(new Vector3Int(pos.x, pos.y-1, 0));
        return l;
    }

    public void LoadFromSavedData(List<GameDataType> savedGame)
    {
        // The keys are copied first because DeleteObject removes entries from gameData, and
        // changing a Dictionary while enumerating it throws.
        foreach(Vector3Int pos in new List<Vector3Int>(gameData.Keys))
        {
            DeleteObject(pos);
        }
        // Drops any entry that DeleteObject left, such as one whose grid cell reads None.
        gameData.Clear();
        foreach(var gl in savedGame)
        {
            // The prefab is chosen by saved cell type and subtype, so the sub-deployers must
            // already have filled prefabList; subtype 0 holds null. A saved piece whose cells are
            // taken is skipped by DeployObject.
            DeployObject(new Vector3Int(gl.x, gl.y,gl.z), prefabList[gl.cellType][gl.subType], (CellType)gl.cellType, gl.subType, (DirectionType)gl.direction);
        }

    }
}
