/*
 * Keeps a flag that is true while the pointer is over this UI object, for other code to poll
 * through isHovered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class HoverHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool hovered;

    public bool isHovered()
    {
        return hovered;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hovered = true;
    }
   
    public void OnPointerExit(PointerEventData eventData)
    {
        // Only pointer enter and exit events change the flag, so keyboard or gamepad selection
        // never sets it.
        hovered = false;
    }
}
