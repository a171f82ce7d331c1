/*
 * Logs a red-tagged debug message when the pointer enters this UI object and when the event system
 * selects it; neither handler changes any state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using UnityEngine.Events;

public class BackgroundFlipper : MonoBehaviour, ISelectHandler, IPointerEnterHandler
{

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("<color=red>Event:</color> Completed mouse highlight.");
    }

    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log("<color=red>Event:</color> Completed selection.");
    }
}
