/*
 * Back handler disables this HUD, then forwards back to the linked scene.
 */
using UnityEngine;

public class WildcatHud : HNNGUIiHud
{
    public WildcatScene wildcatScene;

    public void OnBack()
    {
        Enable = false;
        if (wildcatScene)
        {
            wildcatScene.OnBack();
        }
    }
}
