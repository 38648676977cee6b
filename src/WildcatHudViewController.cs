/*
 * Empty view controller; all behaviour is inherited from HNViewController.
 */
using UnityEngine;

public class WildcatHudViewController : HNViewController
{
    
}
