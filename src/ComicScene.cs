/*
 * Runs a comic as a pushed scene that shows one page at a time through ComicViewController, either
 * stepped by the player's Next button or advanced on a timer. A static OpenScene call instantiates
 * the prefab, fills in the page sequence and mode, and pushes the scene. Start then shows the
 * first page, and in Animated mode SceneDidAppear starts a repeating invoke that walks the
 * sequence. Reaching the end, or pressing Next in Animated mode, calls FinishComic, which reports
 * the page name and can pop the scene. OpenScene does nothing while the static instance field is
 * set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ComicScene : HNNGUIScene, IComicSceneModeDelegate
{
    public static ComicScene instance;

    public enum ComicMode
    {
        Normal,
        Animated
    }

    public enum ComicAnimationMode
    {
        Once,
        PingPong,
        Loop,
        /// <summary>
        /// These named members are aliases with the same value as Once, so PerformComicAnimation
        /// handles them through the Once case.
        /// </summary>
        AVATAR_RETREAT = Once, Doodle = Once, FADE_IN = Once
    }

    public delegate void OnComicDidFinished(string lastPageName);

    private OnComicDidFinished  onComicDidFinished;

    private PAGE_LIST pageList;

    // which page is open now
    private int currentIndex = -1;

    // the total pages
    private List<string> pages;

    private bool autoClose;

    private ComicMode comicMode;

    private ComicAnimationMode comicAnimationMode;

    // how long to play next animation
    private float animateInterval;

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        if (comicMode == ComicMode.Animated)
        {
            StartComicAnimation();
        }
    }

    public override void SceneWillDisappear()
    {
        if (comicMode == ComicMode.Animated)
        {
            StopComicAnimation();
        }

        base.SceneWillDisappear();
    }

    public override void Awake()
    {
        instance = this;

        base.Awake();

        // Marks the player state busy for the scene's lifetime; OnDestroy undoes it.
        HNPlayerStateManager.MarkBusy();
    }

    public void OnDestroy()
    {
        StopComicAnimation();

        HNPlayerStateManager.UnmarkBusy();
    }

    void StartComicAnimation()
    {
        // Cancelling first keeps a second appearance from stacking another repeating schedule.
        StopComicAnimation();

        // The first call comes one interval after the scene appears and then once per interval,
        // e.g. an interval of 0.2 gives calls at 0.2, 0.4 and 0.6 seconds.
        InvokeRepeating("PerformComicAnimation", animateInterval, animateInterval);
    }

    void StopComicAnimation()
    {
        CancelInvoke("PerformComicAnimation");
    }

    void PerformComicAnimation()
    {
        // PingPong never reaches here because OpenScene turns it into Loop, so only Loop and Once
        // do any work.
        switch(comicAnimationMode)
        {
            case ComicAnimationMode.Loop:
                HandleLoopComicAnimation();
                break;
            case ComicAnimationMode.Once:
                HandleOnceComicAnimation();
                break;
            default:
                break;
        }
    }

    void HandleLoopComicAnimation()
    {
        if (currentIndex < pages.Count - 1)
        {
            OpenNextPage();
        }
        else
        {
            // Wraps from the last index straight to the first page without finishing, so a looping
            // comic ends only through OnNext or by closing.
            currentIndex = 0;

            OpenPage(pages[0]);
        }
    }

    void HandleOnceComicAnimation()
    {
        if (currentIndex < pages.Count - 1)
        {
            OpenNextPage();
        }
        else
        {
            // Once mode halts on the last page; unlike stepping in Normal mode, it does not call
            // FinishComic.
            StopComicAnimation();
        }
    }

    public override void Start()
    {
        Enable = true;

        // currentIndex is 0 here, set by OpenScene before the scene is pushed.
        if (!string.IsNullOrEmpty(pages[currentIndex]))
        {
            OpenPage(pages[currentIndex]);
        }
    }

    void OpenPage(string pageName)
    {
        Hashtable data = new Hashtable();

        data.Add("pageName", pageName);
        // Normal mode takes title and text per page; Animated mode shows the list's title and text
        // on every frame.
        data.Add("pageTitle", comicMode == ComicMode.Normal ? ComicPages.GetPageTitle(pageName) :
            ComicPages.GetPageListTitle(pageList));
        data.Add("pageDescription", comicMode == ComicMode.Normal ? ComicPages.GetPageText(pageName) :
            ComicPages.GetPageListText(pageList));

        ((ComicViewController)viewController).LoadData(data);
    }

    void OpenNextPage()
    {
        if (currentIndex >= 0 && currentIndex < pages.Count - 1)
        {
            currentIndex += 1;

            // A repeated name only moves the index, leaving the shown page and its loaded object
            // in place for another tick.
            if (pages[currentIndex] != pages[currentIndex - 1])
            {
                OpenPage(pages[currentIndex]);
            }
        }
        else if (currentIndex == pages.Count - 1)
        {
            Enable = false;

            FinishComic();
        }
    }

    void OpenPrevPage()
    {
        if (currentIndex >= 1 && currentIndex < pages.Count)
        {
            currentIndex -= 1;

            OpenPage(pages[currentIndex]);
        }
    }

    void FinishComic()
    {
        if (onComicDidFinished != null)
        {
            onComicDidFinished(pages[currentIndex]);
        }

        if (autoClose)
        {
            Close();
        }
    }

    // "Next" clicked, it could be a Next or a Done button
    public void OnNext()
    {
        // In Animated mode, Next ends the comic at once with whatever frame is showing, even
        // mid-sequence.
        switch (comicMode)
        {
            case ComicMode.Normal:
                OpenNextPage();
                break;
            case ComicMode.Animated:
                FinishComic();
                break;
            default:
                break;
        }
    }

    public void Close()
    {
        HNSceneManager.instance.PopScene(this);
    }

    public static void OpenScene(PAGE_TYPE pageType, bool autoClose, HNSceneManager.SCENE_TRANSITION transition,
        OnComicDidFinished onComicDidFinished)
    {
        // Normal comics pass Once and a zero interval; the timer only starts in Animated mode.
        OpenScene(ComicMode.Normal, ComicAnimationMode.Once, PAGE_LIST.NONE,
            ComicPages.PAGES[pageType], autoClose, 0, transition, onComicDidFinished);
    }

    public static void OpenSceneWithAnimation(ComicAnimationMode comicAnimationMode, PAGE_LIST pageList,
        bool autoClose, float interval, HNSceneManager.SCENE_TRANSITION transition, OnComicDidFinished
        onComicDidFinished)
    {
        OpenScene(ComicMode.Animated, comicAnimationMode, pageList,
            ComicPages.GetPageList(pageList), autoClose, interval, transition, onComicDidFinished);
    }

    private static void OpenScene(ComicMode comicMode, ComicAnimationMode comicAnimationMode, PAGE_LIST pageList,
        List<string> pages, bool autoClose, float animateInterval, HNSceneManager.SCENE_TRANSITION transition,
        OnComicDidFinished onComicDidFinished)
    {
        // While a comic is open, any further open request is a silent no-op, and its callback is
        // never called.
        if (instance != null)
        {
            return;
        }

        Instantiate(Resources.Load("NGUI/Comic/ComicScene"));

        // Relies on the prefab's Awake, which runs during Instantiate, having set instance.
        ComicScene comic = instance;
        comic.comicMode = comicMode;
        comic.pageList = pageList;

        // we need to make the comic animation seamless, since we only need to perform animation
        // from 1-5, we can clone needed pages and make a full loop sequence
        List<string> newPageNames = new List<string>(pages);

        // Example: AIMING pages 1 to 5 give middle pages 2, 3, 4, reversed to 4, 3, 2, so the
        // sequence 1,2,3,4,5,4,3,2, followed by Loop's wrap back to 1, plays back and forth
        // without repeating an end page. Lists of fewer than three pages gain nothing.
        if (comicAnimationMode == ComicAnimationMode.PingPong)
        {
            // clone the middle pages since we need to reverse them
            var restPages = newPageNames.Skip(1).Take(newPageNames.Count - 2).ToList();
            restPages.Reverse();
            newPageNames.AddRange(restPages);

            // transform animation mode from PingPong to Loop
            comic.comicAnimationMode = ComicAnimationMode.Loop;
        }
        else
        {
            comic.comicAnimationMode = comicAnimationMode;
        }

        comic.pages = newPageNames;

        comic.autoClose = autoClose;
        comic.onComicDidFinished = onComicDidFinished;
        comic.currentIndex = 0;

        // animation interval
        comic.animateInterval = animateInterval;

        // start ComicScene!
        HNSceneManager.instance.PushScene(comic, transition);
    }

    public static void OpenScene(PAGE_TYPE pageType, OnComicDidFinished onComicDidFinished)
    {
        OpenScene(pageType, false, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, onComicDidFinished);
    }

    public static void OpenScene(PAGE_TYPE pageType)
    {
        OpenScene(pageType, false, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, null);
    }

    public static void OpenScene(PAGE_TYPE pageType, bool autoClose)
    {
        OpenScene(pageType, autoClose, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, null);
    }

    public static void OpenScene(PAGE_TYPE pageType, bool autoClose, OnComicDidFinished onComicDidFinished)
    {
        OpenScene(pageType, autoClose, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, onComicDidFinished);
    }
}
