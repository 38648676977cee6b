/*
 * Adds no overrides, so every call uses the base class defaults.
 */
using UnityEngine;
using Prime31;

public class HNFacebookConnectorIOS : HNFacebookConnectorBase {

    public HNFacebookConnectorIOS() {
    }
}
