/*
 * Shows one comic page by loading its prefab from Resources, parenting it under pageAttached at a
 * fixed position and scale, and setting the title and description labels from the Hashtable
 * ComicScene passes to LoadData. The previous page object is destroyed a frame later rather than
 * at once.
 */
using UnityEngine;
using System.Collections;

public class ComicViewController : HNViewController
{
    const string PAGES_FOLDER = "NGUI/Comic/Pages/";

    public UIButton nextButton;

    public Transform pageAttached;

    public UILabel comicDescription;

    public UILabel comicTitle;

    // the unity object for the loaded page
    private GameObject currentPageSpriteObj;

    public override void LoadData(Hashtable data)
    {
        string pageName = data["pageName"] as string;

        // An empty name leaves the current page and labels untouched.
        if (string.IsNullOrEmpty(pageName))
        {
            return;
        }

        string path = PAGES_FOLDER + pageName;
        Object pageResource = Resources.Load(path, typeof(Object));

        // A missing prefab is logged and skipped, so the old page stays on screen.
        if (pageResource == null)
        {
            HNDebug.Log(string.Format("Could not find page \"{0}\" prefab in folder \"{1}\"",
                pageName, PAGES_FOLDER));

            return;
        }

        if (currentPageSpriteObj != null)
        {
            StartCoroutine(DestroyToDeletePageSpriteObj(currentPageSpriteObj));
        }

        currentPageSpriteObj = Instantiate(pageResource) as GameObject;

        var panel = currentPageSpriteObj.GetComponent<UIPanel>();

        // Removing the prefab's own UIPanel leaves the page drawn by the panel it is parented
        // under.
        if (panel != null)
        {
            Destroy(panel);
        }

        Transform pageTransform = currentPageSpriteObj.transform;
        pageTransform.parent = pageAttached;

        pageTransform.localPosition = new Vector3(0, 70, 0);
        pageTransform.localScale = new Vector3(480, 720, 1);

        // Change description text and title text.
        UpdateTitleIfNeeded(data["pageTitle"] as string);
        UpdateDescIfNeeded(data["pageDescription"] as string);
    }

    private bool NeedsUpdateDesc(string newDesc)
    {
        // A null label or null text skips the update, but an empty string still clears the label,
        // as happens for pages without a description entry.
        return comicDescription != null && newDesc != null &&
            comicDescription.text != newDesc;
    }

    private void UpdateDescIfNeeded(string newDesc)
    {
        if (NeedsUpdateDesc(newDesc))
        {
            HNLocalizationUtils.SetUILabelText(comicDescription, newDesc);
        }
    }

    private bool NeedsUpdateTitle(string newTitle)
    {
        return comicTitle != null && newTitle != null &&
            comicTitle.text != newTitle;
    }

    private void UpdateTitleIfNeeded(string newTitle)
    {
        if (NeedsUpdateTitle(newTitle))
        {
            HNLocalizationUtils.SetUILabelText(comicTitle, newTitle);
        }
    }

    IEnumerator DestroyToDeletePageSpriteObj(GameObject toDeletePageSpriteObj)
    {
        // Waits one frame and then until the end of the next, so the new page is already drawn
        // when the old one is removed.
        yield return 0;
        yield return new WaitForEndOfFrame();
        Destroy(toDeletePageSpriteObj);
    }
}
