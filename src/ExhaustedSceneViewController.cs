/*
 * Declares a view controller that adds nothing to HNViewController.
 */
using UnityEngine;

public class ExhaustedSceneViewController : HNViewController {



}
