/*
 * Connector for the editor: login, logout and token calls only log a warning, and the token comes
 * back empty.
 */
using UnityEngine;

public class HNFacebookConnectorEditor : HNFacebookConnectorBase {

    public HNFacebookConnectorEditor() {
    }

    public override void StartLogin() {
        PrintWarning();
    }

    public override void StartLogout() {
        PrintWarning();
    }

    public override string GetAccessToken() {
        PrintWarning();
        return string.Empty;
    }

    public static void StartStaticLogout() {
        PrintWarning();
    }

    private static void PrintWarning() {
        HNDebug.LogWarning("Editor doesn't support facebook connection");
    }

}
