/*
 * Places transporter belts one piece at a time, by two clicks (point to point), or by dragging
 * with a live preview. Both multi-cell modes get a cell list from Deployer.GetPath and pass it to
 * ArrangePathByPathList, which picks a straight or turning piece and a facing for each cell from
 * its neighbours. The static startDeploy flag marks whether the next call begins or ends a path,
 * and both modes and all instances share it. Start also registers the prefabs in
 * Deployer.prefabList by subtype.
 */
using System.Collections.Generic;
using UnityEngine;
using static Types;
using static Directions;

public class TransporterDeployer : MonoBehaviour
{
    public Deployer deployer;

    public GameObject L_R_Prefab;
    public GameObject L_T_Prefab;
    public GameObject L_B_Prefab;
    public GameObject L_TR_Prefab;
    public GameObject L_RB_Prefab;
    public GameObject L_TRB_Prefab;
    public GameObject dummy;

    private static bool startDeploy;
    private Vector3Int startPos;
    
    /// <summary>
    /// Cells of the current drag preview; each new GetPath result replaces it, and
    /// Finish_DragAndDraw_Transporter consumes it.
    /// </summary>
    private List<Vector3Int> tempPos = new List<Vector3Int>();

    void Start()
    {
        startDeploy = true;

        // The loop below indexes this list by subtype value, so this order is what maps each
        // TransporterSubType to a prefab when LoadFromSavedData rebuilds a save.
        List<GameObject> transporterPrefabs = new List<GameObject>();
        transporterPrefabs.Add(null);
        transporterPrefabs.Add(L_T_Prefab);
        transporterPrefabs.Add(L_R_Prefab);
        transporterPrefabs.Add(L_B_Prefab);
        transporterPrefabs.Add(L_TR_Prefab);
        transporterPrefabs.Add(L_RB_Prefab);
        transporterPrefabs.Add(L_TRB_Prefab);

        foreach (TransporterSubType st in System.Enum.GetValues(typeof(TransporterSubType)))
        {
            //For subType = 0, the prefab is null
            deployer.prefabList[(int)CellType.Transporter].Add(transporterPrefabs[(int)st]);
        }
    }
    public void Deploy_L_R_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_R_Prefab, DirectionType.R, TransporterSubType.L_R);
    }
    public void Deploy_L_T_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_T_Prefab, DirectionType.R, TransporterSubType.L_T);
    }
    public void Deploy_L_B_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_B_Prefab, DirectionType.R, TransporterSubType.L_B);
    }
    public void Deploy_L_TR_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_TR_Prefab, DirectionType.R, TransporterSubType.L_TR);
    }
    public void Deploy_L_RB_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_RB_Prefab, DirectionType.R, TransporterSubType.L_RB);
    }
    public void Deploy_L_TRB_Transporter(Vector3Int pos)
    {
        DeployTransporter(pos, L_TRB_Prefab, DirectionType.R, TransporterSubType.L_TRB);
    }
    /// <summary>
    /// Single-piece placement; the Deploy_* wrappers above all pass facing R, and nothing is placed
    /// on an occupied cell.
    /// </summary>
    public void DeployTransporter(Vector3Int pos, GameObject prefab,DirectionType dir,TransporterSubType st)
    {
        deployer.DeployObject(pos, prefab, CellType.Transporter,(int) st,dir);
    }

    /// <summary>
    /// The first call stores the start cell; the second builds the path from it to pos and resets
    /// the flag, so calls come in pairs.
    /// </summary>
    public void Deploy_P2P_Transporter(Vector3Int pos)
    {
        if (startDeploy)
        {
            startDeploy = false;
            startPos = pos;
        }
        else
        {
            startDeploy = true;
            ArrangePath(startPos, pos);
            startPos = Vector3Int.zero;
        }
    }

    /// <summary>
    /// The first call of a drag marks the start cell. Each later call clears the markers and
    /// redraws the whole path from start to the current pos, so the preview follows the pointer
    /// without placing real pieces.
    /// </summary>
    public void Deploy_DragAndDraw_Transporter(Vector3Int pos)
    {
        if (startDeploy)
        {
            startDeploy = false;
            tempPos.Clear();
            tempPos.Add(pos);
            startPos = pos;
            deployer.DeployTempObject(pos, dummy);
        }
        else
        {
            deployer.DeleteTempObjects();
            tempPos.Clear();

            tempPos = deployer.GetPath(startPos, pos);
            foreach (Vector3Int pos1 in tempPos)
            {
                deployer.DeployTempObject(pos1, dummy);
            }
        }

        
    }

    /// <summary>
    /// Ends a drag by deploying the last previewed path; pos is not used, so the path ends where
    /// the last Deploy_DragAndDraw_Transporter call put it.
    /// </summary>
    public void Finish_DragAndDraw_Transporter(Vector3Int pos)
    {
        startDeploy = true;
        deployer.DeleteTempObjects();
        // A drag that was never extended leaves only the start cell in tempPos, so nothing is
        // placed.
        ArrangePathByPathList(tempPos);
        tempPos.Clear();
    }

    public void ArrangePath(Vector3Int startPos, Vector3Int endPos)
    {
        List<Vector3Int> path = deployer.GetPath(startPos, endPos);
        ArrangePathByPathList(path);
    }

    /// <summary>
    /// A path of fewer than three cells places nothing: the loop covers only interior cells, and
    /// the two ends are placed when i is 1 and when i is Count - 2. Occupied cells keep what they
    /// hold, because DeployObject returns null there. Example: (0,0),(1,0),(1,1) runs once with i =
    /// 1: (0,0) gets a straight piece facing R, (1,1) a straight piece facing T, and (1,0) an L_T
    /// piece facing R.
    /// </summary>
    public void ArrangePathByPathList(List<Vector3Int> p)
    {
        Vector3Int last, cur, next;

        for (int i = 1; i < p.Count - 1; i++)
        {
            last = p[i - 1];
            next = p[i + 1];
            cur = p[i];

            // The end piece faces the path's last step, from cur to next.
            DirectionType endDir = next.x > cur.x ? DirectionType.R : next.x < cur.x ? DirectionType.L : next.y > cur.y ? DirectionType.T : DirectionType.B;

            // Each branch reads the travel direction into cur and faces cur's piece that way; the
            // turn piece then depends on which side next lies. If last equals cur, no branch runs
            // and cur gets nothing.
            if (last.x < cur.x)
            {
                // The first cell gets a straight piece facing the same way as the first step.
                if (i == 1)
                {
                    deployer.DeployObject(last, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.R);
                }
                if (i == p.Count - 2)
                {
                    deployer.DeployObject(next, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, endDir);
                }
                if (next.y == cur.y)
                {
                    deployer.DeployObject(cur, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.R);
                }
                else if (next.y < cur.y)
                {
                    deployer.DeployObject(cur, L_B_Prefab, CellType.Transporter, (int)TransporterSubType.L_B, DirectionType.R);
                }
                else
                {
                    deployer.DeployObject(cur, L_T_Prefab, CellType.Transporter, (int)TransporterSubType.L_T, DirectionType.R);
                }
            }
            else if (last.x > cur.x)
            {
                if (i == 1)
                {
                    deployer.DeployObject(last, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.L);
                }
                if (i == p.Count - 2)
                {
                    deployer.DeployObject(next, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, endDir);
                }
                if (next.y == cur.y)
                {
                    deployer.DeployObject(cur, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.L);
                }
                else if (next.y < cur.y)
                {
                    // Facing L swaps the piece's top and bottom sides, so a turn downward takes
                    // L_T here, unlike the rightward branch.
                    deployer.DeployObject(cur, L_T_Prefab, CellType.Transporter, (int)TransporterSubType.L_T, DirectionType.L);
                }
                else
                {
                    deployer.DeployObject(cur, L_B_Prefab, CellType.Transporter, (int)TransporterSubType.L_B, DirectionType.L);
                }
            }
            else if (last.y < cur.y)
            {
                // Moving up, a turn toward smaller x takes L_T and a turn toward larger x takes
                // L_B, both facing T.
                if (i == 1)
                {
                    deployer.DeployObject(last, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.T);
                }
                if (i == p.Count - 2)
                {
                    deployer.DeployObject(next, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, endDir);
                }
                if (next.x == cur.x)
                {
                    deployer.DeployObject(cur, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.T);
                }
                else if (next.x < cur.x)
                {
                    deployer.DeployObject(cur, L_T_Prefab, CellType.Transporter, (int)TransporterSubType.L_T, DirectionType.T);
                }
                else
                {
                    deployer.DeployObject(cur, L_B_Prefab, CellType.Transporter, (int)TransporterSubType.L_B, DirectionType.T);
                }
            }
            else if (last.y > cur.y)
            {
                if (i == 1)
                {
                    deployer.DeployObject(last, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.B);
                }
                if (i == p.Count - 2)
                {
                    deployer.DeployObject(next, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, endDir);
                }
                if (next.x == cur.x)
                {
                    deployer.DeployObject(cur, L_R_Prefab, CellType.Transporter, (int)TransporterSubType.L_R, DirectionType.B);
                }
                else if (next.x < cur.x)
                {
                    // Moving down, the choice flips again: smaller x takes L_B and larger x takes
                    // L_T, both facing B.
                    deployer.DeployObject(cur, L_B_Prefab, CellType.Transporter, (int)TransporterSubType.L_B, DirectionType.B);
                }
                else
                {
                    deployer.DeployObject(cur, L_T_Prefab, CellType.Transporter, (int)TransporterSubType.L_T, DirectionType.B);
                }
            }
        }
    }
}
