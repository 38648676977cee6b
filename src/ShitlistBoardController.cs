/*
 * An HNViewController subclass for the shitlist board that adds no members of its own.
 */
using UnityEngine;

public class ShitlistBoardController : HNViewController
{
}
