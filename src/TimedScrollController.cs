/*
 * Scrolls a content rect vertically: held navigate input scrolls it, and after
 * AUTO_SCROLL_COOLDOWN seconds without input it drifts slowly downward. OnLocalizationUpdated
 * waits until the end of the frame so layout sizes are current, then checks whether the content is
 * taller than the viewport, resets to the top and sets scrollbar visibility from config.
 * OnNavigate only stores the action, and Update polls it until it is released.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TimedScrollController : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private GameObject scrollbar;
    [SerializeField]
    private RectTransform viewport;
    [SerializeField]
    private RectTransform content;

    private const float AUTO_SCROLL_COOLDOWN = 5f;
    private const float AUTO_SCROLL_SPEED = 0.05f;
    private const float INPUT_SCROLL_SPEED = 0.2f;

    private float viewportToScrollableDistanceRatio;
    private bool scrollable;
    private float timeLeftToAutoScroll;
    private InputAction navigateAction;

    public void OnLocalizationUpdated()
    {
        StartCoroutine(OnUIPopulated());
    }

    private System.Collections.IEnumerator OnUIPopulated()
    {
        yield return new WaitForEndOfFrame();

        timeLeftToAutoScroll = AUTO_SCROLL_COOLDOWN;

        scrollable = content.rect.height > viewport.rect.height;

        if (scrollable)
        {
            // Converts viewport heights into normalized scroll units. For a 500 viewport and 1500
            // content, the ratio is 500 / 1000 = 0.5, so auto scroll moves 0.05 × 0.5 = 0.025
            // normalized per second, which is 25 pixels.
            viewportToScrollableDistanceRatio = viewport.rect.height / (content.rect.height - viewport.rect.height);
            // A normalized y of 1 is the top of the content.
            scrollRect.normalizedPosition = new Vector2(0, 1);
        }

        var generalConfigService = ServiceLocator.Get<GeneralConfigService>();
        scrollbar.SetActive(scrollable && generalConfigService.GetBool(GeneralConfigKeys.FOREWORD_SCROLLBAR_VISIBLE));
    }

    void Update()
    {
        if (!scrollable)
        {
            return;
        }

        //scroll based on input
        if (navigateAction != null)
        {
            // Releasing the input clears the action and skips scrolling for that frame.
            if (!navigateAction.IsPressed())
            {
                navigateAction = null;
                return;
            }

            var navValue = navigateAction.ReadValue<Vector2>();
            ScrollVertical(navValue.y, INPUT_SCROLL_SPEED);
            // Any input scrolling restarts the full cooldown before auto scroll resumes.
            timeLeftToAutoScroll = AUTO_SCROLL_COOLDOWN;
            return;
        }

        //autoscroll down
        if (timeLeftToAutoScroll > 0)
        {
            timeLeftToAutoScroll -= Time.deltaTime;
            return;
        }
        ScrollVertical(-1, AUTO_SCROLL_SPEED);
    }

    private void OnNavigate(InputAction.CallbackContext inputContext)
    {
        navigateAction = inputContext.action;
    }

    private void ScrollVertical(float yValue, float scrollSpeed)
    {
        var currentPos = scrollRect.normalizedPosition;
        // A negative y scrolls down, since normalized y runs from 1 at the top to 0 at the bottom;
        // the Time.deltaTime factor makes the speed per second.
        currentPos.y += yValue * scrollSpeed * viewportToScrollableDistanceRatio * Time.deltaTime;
        scrollRect.normalizedPosition = currentPos;
    }
}
