/*
 * Writes the application version into this object's Text component once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBuildVersion : MonoBehaviour
{
    void Awake()
    {
        transform.GetComponent<Text>().text = Application.version;
    }
}
