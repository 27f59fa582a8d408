/*
 * Each frame, moves this sprite to the cursor's grid cell plus offset and shows that position as
 * text. The sprite is hidden while the cursor is over UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointerManager : MonoBehaviour
{
    public InputManager iManager;
    public GameObject UIText;
    private Text text;
    public Vector3 offset;
    public bool spriteRend;

    void Start() {
        text = UIText.GetComponent<Text>();
        offset = Vector3.zero;
    }

    void Update() {
        if (!iManager.IsMouseOverUI()) {
            gameObject.GetComponent<SpriteRenderer>().enabled = spriteRend;
            // The text shows the offset position, so cell (3, 2) with offset (-0.5, -0.5) reads
            // "[2.5,1.5]".
            transform.position = (Vector3)iManager.GetMousePos().Value + offset;
            text.text = "[" + transform.position.x + "," + transform.position.y + "]";
        } else {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
