/*
 * Declares an abstract MonoBehaviour base with a protected constructor and two empty subclasses,
 * one per comic mode name.
 */
using UnityEngine;

public abstract class ComicSceneModeBaseController : MonoBehaviour
{
    protected ComicSceneModeBaseController()
    {
    }
}

public class ComicSceneModeNormalController : ComicSceneModeBaseController
{
}

public class ComicSceneModeAnimatedController : ComicSceneModeBaseController
{
}
