/*
 * Lets the player drag an object with the mouse while GameManager.okToMove is true, then snaps it
 * to whole-unit positions on release. Pressing the mouse pauses and resets any CellAgent on the
 * object or its children. Releasing stores the snapped position as that agent's spawnPos and
 * unpauses it.
 */
using UnityEngine;

public class DragDrop : MonoBehaviour
{
    public Vector3 mouseOffset;
    public CellAgent cellAgent;

    [SerializeField] private Camera gameCamera;
    public GameManager gameManager;

    private void Start()
    {
        gameCamera = Camera.main;
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void OnMouseDown()
    {
        if (gameManager.okToMove)
        {
            // Keeps the grab point under the cursor, so the object does not jump during
            // OnMouseDrag.
            mouseOffset = gameObject.transform.position - GetMouseWorldPos();
            cellAgent = gameObject.transform.GetComponentInChildren<CellAgent>();

            if (cellAgent != null)
            {
                cellAgent.pause = true;
                cellAgent.ResetCell();
            }
        }
    }

    private void OnMouseDrag()
    {
        if (gameManager.okToMove)
            transform.position = GetMouseWorldPos() + mouseOffset;
    }

    private void OnMouseUp()
    {
        if (gameManager.okToMove)
        {
            // Rounds each axis to the nearest cell, e.g. (2.7, -0.2, 0) becomes (3, 0, 0).
            transform.position = Vector3Int.RoundToInt(transform.position);
            if (cellAgent != null)
            {
                cellAgent.spawnPos = transform.position;
                cellAgent.pause = false;
            }
        }
    }

    private Vector3 GetMouseWorldPos()
    {
        var mousePoint = Input.mousePosition;
        mousePoint.z = 0;
        return gameCamera.ScreenToWorldPoint(mousePoint);
    }
}
