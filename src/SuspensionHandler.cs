/*
 * MonoBehaviour that declares Awake and Suspending methods, both with empty bodies.
 */
using UnityEngine;

public class SuspensionHandler : MonoBehaviour
{
    void Awake()
    {
    }

    void Suspending()
    {
    }
}
