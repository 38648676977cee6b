/*
 * Shows or hides the connect-Facebook button from the boolean under "showConnectFacebook", which
 * InviteMenuPage.Start supplies.
 */
using System.Collections;
using UnityEngine;

public class InviteMenuPageViewController : HNViewController
{
    public CustomUIButton connectFacebookButton;

    public override void LoadData(Hashtable data)
    {
        bool showConnectFacebook = (bool)data["showConnectFacebook"];

        if(showConnectFacebook == true)
        {
            connectFacebookButton.gameObject.SetActive(true);
        }
        else
        {
            connectFacebookButton.gameObject.SetActive(false);
        }
    }
}
