/*
 * Each frame applies mouse-wheel zoom and then middle-button drag panning to the camera on this
 * object. Zoom changes the orthographic size or the field of view, depending on the projection,
 * and is clamped to inspector limits. MoveCamera is a separate public pan that takes a direction
 * vector.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    Camera cam;
    public float movementSpeed;
    public float dragSpeed;
    public float zoomSpeed;
    public float orthographicSizeMin;
    public float orthographicSizeMax;
    public float fovMin;
    public float fovMax;
    Vector3 dragOrigin;

    // Start is called before the first frame update
    void Start()
    {
        cam = transform.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        CameraZoomHandler();
        CameraMoveHandler();
    }

    public void CameraMoveHandler()
    {
        // On press, the world point under the cursor is stored and the frame ends. While the
        // button is held, the camera moves by the gap between that point and the current one, so
        // the grabbed spot stays under the cursor.
        if (Input.GetMouseButtonDown(2))
        {
            dragOrigin = cam.ScreenToWorldPoint(Input.mousePosition);
            return;
        }

        if (Input.GetMouseButton(2))
        {
            Vector3 difference = dragOrigin - cam.ScreenToWorldPoint(Input.mousePosition);
            cam.transform.position += difference;
        }
    }

    public void CameraZoomHandler()
    {
        if (cam.orthographic)
        {
            // Scrolling down (negative axis) widens the view and scrolling up narrows it, by one
            // zoomSpeed step per frame whatever the scroll amount.
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                cam.orthographicSize += zoomSpeed;
            }

            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                cam.orthographicSize -= zoomSpeed;
            }


            // Clamping comes after both checks. For example, size 9.8 plus zoomSpeed 0.5 with a
            // maximum of 10 ends at 10.
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, orthographicSizeMin, orthographicSizeMax);

        }
        else
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                cam.fieldOfView += zoomSpeed;
            }

            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                cam.fieldOfView -= zoomSpeed;
            }

            cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, fovMin, fovMax);
        }
    }

    public void MoveCamera(Vector3 inputVector)
    {
        // rotate input vector by 30°
        Vector3 move = Quaternion.Euler(0f, 30f, 0f) * inputVector;
        // Scaling by deltaTime makes movementSpeed a per-second rate, independent of frame rate.
        cam.transform.position += move * Time.deltaTime * movementSpeed;
    }
}
