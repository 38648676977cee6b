/*
 * An Apple purchase scene that adds no members, so all its behavior comes from PurchaseScene.
 */
using UnityEngine;

public class AppleIAPScene : PurchaseScene {	
}
