/*
 * Component holding one Canvas reference; it defines no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameLoader : MonoBehaviour
{
    public Canvas gameLoaderCanvas;
}
