/*
 * Relays OnFallDownPlayerTerminated to the assigned LassoItem and skips the call when none is set.
 */
using UnityEngine;

public class LassoItemAnimationCallback : MonoBehaviour
{
    public LassoItem lassoItem;
    public void OnFallDownPlayerTerminated()
    {
        if (lassoItem != null)
        {
            lassoItem.OnFallDownPlayerTerminated();
        }
    }
}
