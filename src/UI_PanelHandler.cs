/*
 * Hides a panel at start, then turns it on or off each time the pointer enters this object;
 * leaving the object does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_PanelHandler : MonoBehaviour, IPointerEnterHandler
{
    public GameObject uiPanel;
    private void Start()
    {
        uiPanel.SetActive(false);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (uiPanel.activeSelf)
        {
            uiPanel.SetActive(false);
            return;
        }
        uiPanel.SetActive(true);
    }
}
