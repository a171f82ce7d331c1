/*
 * Whenever enabled, deactivates its own game object if the configured bool key reads false in
 * GeneralConfigService.
 */
using UnityEngine;

public class ObjectActiveOnFlag : MonoBehaviour
{
    [Tooltip("The bool key from the config which, if false, will deactivate this object when trying to enable it.")]
    [SerializeField]
    [EnumKey(EnumKeyType.Bool)]
    private string boolKey;

    private void OnEnable()
    {
        if (!ServiceLocator.Get<GeneralConfigService>().GetBool(boolKey))

        {
            gameObject.SetActive(false);
        }
    }
}
