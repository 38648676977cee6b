using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

using UnityEngine;
using TalnefenUtils;

public class JournalScene : HNNGUIScene
{
    /// <summary>
    /// Makes the list request go out only once per scene instance; later appearances only refresh
    /// the player name.
    /// </summary>
    bool hasEverSentListJournalMsg = false;

    public JournalScene() 
    { 
    }

    public override void Start()
    {
        HNPlayerStateManager.MarkBusy();
    }

    public void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    public override void SceneDidAppear() 
    {
        base.SceneDidAppear();
        
        // A response that arrives while the scene is hidden is still applied, so returning from a
        // detail scene does not ask the server again.
        if (!hasEverSentListJournalMsg) {
            SendListJournalMessage();
        }

        UpdatePlayerInfo();
        
        Enable = true;
    }

    public void SendListJournalMessage()
    {
        hasEverSentListJournalMsg = true;

        ListJournalMessage msg = new ListJournalMessage();
        msg.Player_id = UserContext.instance.me.Id;
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// The elapsed-time text of every entry is measured against one "now" taken before the loop. A
    /// null list returns before LoadData, so the view keeps whatever it showed before.
    /// </summary>
    void UpdateJournalList(List<TJournal> journals)
    {
        DateTime now = DateTime.UtcNow;
        ArrayList journalList = new ArrayList();

        if (journals == null) {
            return;
        }

        foreach (TJournal journal in journals) {
            DateTime desc_time = journal.Timestamp.EpochToUniversalTime();
            string timeSpan = Misc.SubtractDateTime(now, desc_time);
            string rawText = journal.Desc;
            // The link is read from the raw text, because the plain-text step below removes the
            // tags that hold the href.
            string url = GetURLFromJournalText(rawText);
            
            rawText = GetPlainJournalText(rawText);

            // Entries whose plain text is empty are left out, including any whose item placeholder
            // resolved to an empty title.
            if (!string.IsNullOrEmpty(rawText)) {
                journalList.Add(new Hashtable() {
                    {"time", timeSpan}, 
                    {"desc", rawText}, 
                    {"url", url}
                });
            }
        }
        
        viewController.LoadData(new Hashtable() {{"journals", journalList}});
    }
    
    void UpdatePlayerInfo()
    {
        viewController.LoadData(new Hashtable() {{"name", UserContext.instance.me.Name}});
    }
    
    string GetURLFromJournalText(string text)
    {
        if (string.IsNullOrEmpty(text)) {
            return string.Empty;
        }

        var matchURL = Regex.Match(text, "href[\\s]*=[\\s]*[\"'](?<url>.*?)[\"']", RegexOptions.IgnoreCase);
        
        if (!matchURL.Success || matchURL.Groups.Count == 0) {
            return string.Empty;
        }
        
        return matchURL.Groups[1].Value;
    }

    string GetPlainJournalText(string text)
    {
        if (string.IsNullOrEmpty(text)) {
            return string.Empty;
        }

        // Tags are removed before entities are unescaped, so an escaped "&lt;b&gt;" stays as
        // visible text instead of being stripped.
        text = Regex.Replace(text, "<.*?>", string.Empty);
        text = Misc.UnescapeHtmlEntities(text);

        // Placeholders look like ${item_title(slug)} with a slug of word characters or hyphens,
        // such as ${item_title(gold-hat)}, and each one is replaced by the store title for that
        // slug.
        MatchCollection matchItemSlugs = Regex.Matches(text, @"\$\{item_title\(([\w-]*)\)\}");
        foreach (Match matchItemSlug in matchItemSlugs) {
            string slugString = matchItemSlug.ToString();
            string itemName = GetItemNameByMatch(matchItemSlug);
            
            itemName = itemName.Trim();
            
            // One unresolved placeholder empties the whole text, so the caller drops the entry
            // instead of showing the raw placeholder.
            if (string.IsNullOrEmpty(itemName)) {
                return string.Empty;
            }
            
            text = text.Replace(slugString, itemName);
        }

        // Every character with code 8206 is removed from the final text.
        text = new string(text.Where(c => Convert.ToInt32(c) != 8206).ToArray());
        
        return text;
    }

    string GetItemNameByMatch(Match match)
    {
        var id = match.Groups[1].ToString();    // the slug should be captured here
        
        if (string.IsNullOrEmpty(id)) {
            return string.Empty;
        }
        
        return UserContext.storeInfo.GetItemTitleBySlug(id);
    }
        
    //-------------------------------------------------------------
    // Server Message Handling

    public bool OnListJournalResponseMessage(ListJournalResponseMessage msg)
    {
        // Responses for another player id return false and leave the list unchanged.
        if (msg.Player_id != UserContext.instance.me.Id) {
            return false;
        }

        UpdateJournalList(msg.Journals);

        return true;
    }
    
    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
    {
        OpponentDetailScene openedScene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL, false);
        openedScene.shitlisted = msg.Is_in_shitlist;

        return true;
    }

    public override void HandleUIEvent(string eventName) 
    {
        switch (eventName) {
            case "Back": {
                OnBack();
                break;
            }
            default: {
                if (eventName.StartsWith("Content")) {
                    // The URL is taken as the text between the first and second double quote in
                    // the event name.
                    var parsedUrl = eventName.Split('"')[1];
                    HNDebug.Log(parsedUrl);

                    try {
                        Uri uri = new Uri(parsedUrl);
                        string[] localPath = uri.LocalPath.Split('/');

                        if (uri.Scheme == "redirect" && uri.Host == "opp_detail" && localPath.Length == 2 && localPath[1].StartsWith("player_id")) {
                            long playerId = Convert.ToInt64(localPath[1].Replace("player_id=", String.Empty));
                            
                            if (isNotBossOrNPC(playerId)) {
                                // The scene is disabled while the detail scene is prepared, so
                                // more taps are not acted on.
                                this.Enable = false;
                                OpponentDetailScene.PrepareToOpen(playerId, HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL);
                            }
                        } 
                    }
                    catch (Exception) {
                    }
                }

                break;
            }
        }
    }

    //-------------------------------------------------------------
    // Logic

    public void OnBack()
    {
        HNSceneManager.instance.PopScene(this);
    }
    
    private void ViewOppDetail(long oppId)
    {
        this.Enable = false;
        OpponentDetailScene.PrepareToOpen(oppId, HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL);
    }
    
    public static void Open()
    {
        GameObject sceneObject = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "JournalScene")) as GameObject;
        JournalScene scene = sceneObject.GetComponent<JournalScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL);
    }

    /// <summary>
    /// Ids from 1000000000 through 2999999999 inclusive return false; for example 1500000000 gives
    /// false and 42 gives true.
    /// </summary>
    private bool isNotBossOrNPC(long oppId)
    {
        return !(oppId >= 1000000000 && 
                 oppId <= 2999999999);
    }
}
