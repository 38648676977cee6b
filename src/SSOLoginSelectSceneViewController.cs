/*
 * Shows the login-later button and its children unless "forceLogin" is true. The key must be
 * present, because a missing value cannot be unboxed to bool.
 */
using UnityEngine;
using System.Collections;


public class SSOLoginSelectSceneViewController : HNViewController
{
    public CustomUIButton loginLaterButton;

    public override void LoadData(Hashtable data)
    {
        if ((bool)data["forceLogin"])
        {
            Misc.SetActiveRecursively(loginLaterButton.gameObject, false);
        }
        else
        {
            Misc.SetActiveRecursively(loginLaterButton.gameObject, true);
        }
    }
}
