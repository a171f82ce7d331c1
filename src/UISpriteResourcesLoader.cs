/*
 * On Awake, loads the chosen UISprite from Resources using its path from UISpritesDataProvider and
 * assigns it to the target Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpriteResourcesLoader : MonoBehaviour
{
    [Tooltip("Which UI Sprite to load")]
    [SerializeField]
    private UISprite uiSprite;
    [SerializeField]
    private Image targetImage;

    private void Awake()
    {
        targetImage.sprite = Resources.Load<Sprite>(UISpritesDataProvider.GetUISpriteResourcePath(uiSprite));
    }
}
