/*
 * Turns Unity mouse and key input into events that other components subscribe to. Each frame,
 * Update polls in a fixed order, maps the cursor to the nearest integer world cell and invokes the
 * delegate fields. Left-button events and R are skipped while the pointer is over UI, but the
 * right button and Escape are not. The delegates are public fields, so other code can add, remove
 * or null them directly.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    public Action<Vector3Int> LMouseDn;
    public Action<Vector3Int> LMouseHd;
    public Action<Vector3Int> LMouseUp;
    public Action<Vector3Int> RMouseDn;
    public Action escKeyDn;
    public Action<GameObject> rKeyDn;
    [SerializeField] private Camera gameCamera;

    // Update is called once per frame
    void Update()
    {
        // On the frame a left press starts, GetMouseButton(0) is also true, so LMouseDn and then
        // LMouseHd both fire in that frame.
        HandleLMouseDnEvent();
        HandleLMouseHdEvent();
        HandleLMouseUpEvent();
        HandleRMouseDnEvent();
        HandleEscapeDn();
        HandleRKeyDn();
    }

    // Get Mouse position on the working grid
    public Vector3Int? GetMousePos() {
        // Uses gameCamera. z is zeroed and the point is rounded to a cell, so world (2.4, -0.6)
        // becomes (2, -1).
        Vector3 mousePosition = gameCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;
        return Vector3Int.RoundToInt(mousePosition);
    }

    public GameObject ClickAndSelect() {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A ray with zero direction reports only a 2D collider lying under the point itself.
        RaycastHit2D hit2D = Physics2D.Raycast(worldPoint, Vector2.zero);
        if (hit2D) {
            Debug.Log(hit2D.transform.name);
            return hit2D.transform.gameObject;
        }
        return null;
    }

    private void HandleLMouseDnEvent() {
        if (Input.GetMouseButtonDown(0) && !IsMouseOverUI()) {
            Vector3Int? mousePosition = GetMousePos();
            if (mousePosition != null) {
                LMouseDn?.Invoke(mousePosition.Value);
            }
        }
    }
    private void HandleRMouseDnEvent() {
        if (Input.GetMouseButtonDown(1)) {
            Vector3Int? mousePosition = GetMousePos();
            if (mousePosition != null) {
                RMouseDn?.Invoke(mousePosition.Value);
            }
        }
    }
    private void HandleLMouseHdEvent() {
        if (Input.GetMouseButton(0) && !IsMouseOverUI()) {
            Vector3Int? mousePosition = GetMousePos();
            if (mousePosition != null) {
                LMouseHd?.Invoke(mousePosition.Value);
            }
        }
    }
    private void HandleLMouseUpEvent() {
        if (Input.GetMouseButtonUp(0) && !IsMouseOverUI()) {
            Vector3Int? mousePosition = GetMousePos();
            if (mousePosition != null) {
                LMouseUp?.Invoke(mousePosition.Value);
            }
        }
    }
    private void HandleEscapeDn() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            escKeyDn?.Invoke();
        }
    }

    private void HandleRKeyDn() {
        // R acts on the object under the cursor, not on a grid cell, and fires only when a
        // collider is hit.
        if (Input.GetKeyDown(KeyCode.R) && !IsMouseOverUI()) {
            GameObject hitObj = ClickAndSelect();
            if (hitObj != null) {
                rKeyDn?.Invoke(hitObj);
            }
        }
    }

    public bool IsMouseOverUI() {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
