/*
 * Android Facebook connector over the Prime31 plugin. It creates a FacebookManager object,
 * initializes the plugin lazily on first use, and keeps the launch flags that OpenedFromFacebook
 * reads.
 */
using UnityEngine;
using Prime31;

public class HNFacebookConnectorAndroid : HNFacebookConnectorBase {

    public static bool isLaunchingFacebook = false;
    private static bool bInited = false;

    /// <summary>
    /// Runs once before the first instance is built, so the instance constructor's GameObject.Find
    /// for this name finds the object.
    /// </summary>
    static HNFacebookConnectorAndroid() {
        GameObject FacebookManagerGO = new GameObject("FacebookManager");
        FacebookManagerGO.AddComponent<FacebookManager>();
    }

    public HNFacebookConnectorAndroid() {
        GameObject fbManagerGO = GameObject.Find("FacebookManager");
        fbManagerGO.transform.parent = AppController.instance.transform;
        AppController.instance.gameObject.AddComponent<HNFacebookEventListener>();
    }
    
    /// <summary>
    /// Guards the plugin init so it runs once per process, whichever entry point is called first.
    /// </summary>
    private static void InitFaceBook() {
        if (!bInited) {
            FacebookAndroid.init(true);
            bInited = true;
        }
    }

    public override void StartLogin() {
        InitFaceBook();

        // Setting both flags makes OpenedFromFacebook return true until FinishedLaunchFacebook or
        // a logout clears one of them.
        HNFacebookConnectorBase.shouldCheckLaunchUrl = true;
        isLaunchingFacebook = true;
        HNFacebookConnectorBase.didFinishFacebookLogin = false;
        HNDebug.Log("[HNFacebookConnectorAndroid ] StartLogin didFinishFacebookLogin" + HNFacebookConnectorBase.didFinishFacebookLogin);
        // Read permissions come from the app config key facebookRequiredPerms.
        string[] requiredPerms = AppController.instance.GetStringArrayConfig("facebookRequiredPerms");
        FacebookAndroid.loginWithReadPermissions(requiredPerms);
    }

    public override void StartLogout() {
        InitFaceBook();
        HNFacebookConnectorBase.shouldCheckLaunchUrl = false;
        isLaunchingFacebook = false;
        FacebookAndroid.logout();
    }

    public static void StartStaticLogout() {
        InitFaceBook();
        HNFacebookConnectorBase.shouldCheckLaunchUrl = false;
        isLaunchingFacebook = false;
        FacebookAndroid.logout();
    }

    public override string GetAccessToken() {
        InitFaceBook();
        return FacebookAndroid.getAccessToken();
    }

    public override bool OpenedFromFacebook() {
        if (HNFacebookConnectorBase.shouldCheckLaunchUrl && isLaunchingFacebook)
            return true;
        else
            return false;
    }

    public override void FinishedLaunchFacebook() {
        HNDebug.Log("android connector FinishedLaunchFacebook");
        base.FinishedLaunchFacebook();

        isLaunchingFacebook = false;
    }

}
