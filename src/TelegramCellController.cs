/*
 * Lays out one telegram list cell for a chat, a postmaster chat, a gang invitation or a gang
 * application, and turns taps on its colliders into Messenger broadcasts. Awake attaches the click
 * handler and sets up the name button. Then Init or one of the UpdateContentFor methods sets
 * cellType and the matching data object and runs a shared layout pass: it fills the name button,
 * timestamp and content label, sizes the content background, places the shadow and stores the
 * resulting height. OnClickEvent later reads cellType and that stored object to choose the event
 * and its payload. Chat content may hold one anchor tag, which InterpretChatContent splits into
 * display text and a url.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class TelegramCellController : MonoBehaviour {
    /// <summary>
    /// Decides which data property is valid and which layout and click branches run: General and
    /// Postmaster use chat, Invitation uses invitation, Application uses application.
    /// </summary>
    private enum CellType {
        General,
        Postmaster,
        Invitation,
        Application,
    }

    public UISprite titleBg;
    public TelegramPlayerNameButton nameButton;
    public UILabel timeStampLabel;
    public GameObject readStatusIcon;
    public UILabel contentLabel;
    public UISprite contentBg;
    public UISprite replyButtonBg;
    public Transform shadowSprite;
    private CellType cellType;
    /// <summary>
    /// Set at the end of each layout pass to the shadow's y scale minus its (negative) y position,
    /// so it covers from the cell top to the shadow bottom.
    /// </summary>
    public float height;

    /// <summary>
    /// Link address taken from the chat content's anchor tag; while it is null, content taps on a
    /// postmaster cell broadcast nothing.
    /// </summary>
    private string url;
    private static bool testCaseCalled;

    public TChat chat { get; private set; }
    public TGangInvitation invitation { get; private set; }
    public TGangApplication application { get; private set; }

    /// <summary>
    /// Together with DATE_FORMAT, GetTimeString gives text such as "3:05PM,Jan 5".
    /// </summary>
    private static readonly string TIME_FORMAT = "h:mmtt";
    private static readonly string DATE_FORMAT = "MMM d";
    /// <summary>
    /// Horizontal gap placed between the right edge of the name button background and the timestamp
    /// label.
    /// </summary>
    private static readonly int TIME_STAMP_TO_OPPONENT_BUTTON = 15;
    private static readonly float SHADOW_TO_CONTENT = -0.92f;
    private static readonly string REPLY_APPEND_SPRITE_NAME = "compose-icon";
    private static readonly string REPLY_DEFAULT_SPRITE_NAME = "reply-icon";
    /// <summary>
    /// Added to the content background height when computing the shadow's y position.
    /// </summary>
    private static readonly int TITLE_BACKGROUND_HEIGHT = 60;
    private static readonly Color HEADHUNTER_MSG_COLOR = Color.black;
    /// <summary>
    /// Passed to nameButton.SetMaxTotalWidth: postmaster cells allow 280, all other cells 230.
    /// </summary>
    private static readonly int playerNameMaxLength = 230;
    private static readonly int postMasterMaxLength = 280;

    /// <summary>
    /// Content color used when the chat's rgba string is missing, "None", or yields neither two nor
    /// four floats.
    /// </summary>
    private static readonly Color CONTENT_DEFAULT_COLOR = new Color(0.3764706f, 0.22745098f, 0.09019608f, 1.0f);
    private static readonly string CONTENT_URL_KEY = "url";
    private static readonly string CONTENT_DISPLAY_KEY = "display";

    /// <summary>
    /// Runs before any content is set, so the cell is ready to receive clicks as soon as it exists.
    /// </summary>
    public void Awake() {
        AddUIEventListener();
        nameButton.Init();
    }

    public void Refresh() {
        nameButton.opponentButton.GetComponent<CustomUIButtonColor>().Reset();

        if (chat != null) {
            if (chat.Is_send_from_me || chat.Is_read) {
                if (readStatusIcon != null) {
                    Destroy(readStatusIcon);
                }
            }
        }
    }

    #region telegram text

    /// <summary>
    /// Converts the timestamp with Misc.EpochToUniversalTime and shifts it by the local UTC offset
    /// of the current moment, not of the message's own date; the result has no space after the
    /// comma.
    /// </summary>
    private string GetTimeString(double timestamp) {
        DateTime luaDateUTC = Misc.EpochToUniversalTime((double)timestamp);
        DateTime luaDateLocal = ((DateTime)luaDateUTC).Add(System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now));
        string dateString = luaDateLocal.ToString(DATE_FORMAT);
        string timeString = luaDateLocal.ToString(TIME_FORMAT);
        return string.Format("{0},{1}", timeString, dateString);
    }

    #endregion

    #region group message

    /// <summary>
    /// Refresh runs before layout so the read icon is handled before UpdateChatContent positions
    /// it.
    /// </summary>
    public void Init(TChat chat) {
        this.chat = chat;
        cellType = TelegramListViewController.IsFromPostMaster(chat) ? CellType.Postmaster : CellType.General;

        Refresh();
        UpdateChatContent(chat);
    }

    /// <summary>
    /// The localized "InvitationMsg" format gets {0} = inviter name and {1} = gang name; the read
    /// icon is always removed and isSendFromMe is false, so the shadow starts at x 640.
    /// </summary>
    public void UpdateContentForInvitation(TGangInvitation invitation) {
        cellType = CellType.Invitation;
        this.invitation = invitation;
        nameButton.opponentButton.GetComponent<CustomUIButtonColor>().Reset();

        if (readStatusIcon) { Destroy(readStatusIcon); }

        string opponentName = invitation.Inviter_name;
        string contentFormat = HNStrings.Get("InvitationMsg");
        string content = string.Format(contentFormat, invitation.Inviter_name, invitation.Gang_name);
        string timeString = GetTimeString(invitation.Invite_time);
        UpdateHeadHunterContent(opponentName, content, timeString, false);
    }

    /// <summary>
    /// The localized "ApplicationMsg" format gets only {0} = applicant name; otherwise this follows
    /// the same path as the invitation case.
    /// </summary>
    public void UpdateContentForApplication(TGangApplication application) {
        cellType = CellType.Application;
        this.application = application;
        nameButton.opponentButton.GetComponent<CustomUIButtonColor>().Reset();

        if (readStatusIcon) { Destroy(readStatusIcon); }

        string opponentName = application.Player_name;
        string contentFormat = HNStrings.Get("ApplicationMsg");
        string content = string.Format(contentFormat, application.Player_name);
        string timeString = GetTimeString(application.Apply_time);
        UpdateHeadHunterContent(opponentName, content, timeString, false);
    }

    /// <summary>
    /// Layout pass for chat cells; Init sets cellType to General or Postmaster before this runs.
    /// </summary>
    private void UpdateChatContent(TChat chat) {
        string opponentName = chat.Opponent_name;
        string opponentGangTag = chat.Opponent_gang_tag;
        string timeString = GetTimeString(chat.Timestamp);
        string content = chat.Content;
        bool isSendFromMe = chat.Is_send_from_me;
        // The name collider is switched off for postmaster cells, so the postmaster name cannot be
        // tapped.
        nameButton.opponentButtonCollider.enabled = cellType != CellType.Postmaster;
        int maxPlayerNameLength = cellType == CellType.Postmaster? postMasterMaxLength : playerNameMaxLength;


        // Only a null tag selects the one-argument Refresh; an empty tag still goes through the
        // gang-tag overload.
        if (opponentGangTag != null) {
            nameButton.Refresh(opponentName, opponentGangTag);
        } else {
            nameButton.Refresh(opponentName);
        }

        nameButton.SetMaxTotalWidth(maxPlayerNameLength);

        // General cells keep the reply button and show the compose icon on my own messages and the
        // reply icon otherwise; every other type destroys the button's parent object.
        if (replyButtonBg) {
            if (cellType == CellType.General) {
                replyButtonBg.spriteName = this.chat.Is_send_from_me ? REPLY_APPEND_SPRITE_NAME : REPLY_DEFAULT_SPRITE_NAME;
            } else {
                Destroy(replyButtonBg.transform.parent.gameObject);
            }
        }

        HNLocalizationUtils.SetUILabelText(timeStampLabel, timeString);
        if (cellType == CellType.General || cellType == CellType.Postmaster) {
            Dictionary<string, string> contentDict = InterpretChatContent(content);
            // Empty content or a malformed link tag ends the pass here, so the background size,
            // shadow position and height are left as they were.
            if (contentDict == null) {
                return;
            }
            HNLocalizationUtils.SetUILabelText(contentLabel, contentDict[CONTENT_DISPLAY_KEY]);
            // Content that has a link is drawn in blue; otherwise the color comes from the chat's
            // rgba string.
            if (contentDict.ContainsKey(CONTENT_URL_KEY)) {
                this.url = contentDict[CONTENT_URL_KEY];
                contentLabel.color = Color.blue;
            } else {
                contentLabel.color = InterpretChatRgba(this.chat.Rgba);
            }
        } else {
            HNLocalizationUtils.SetUILabelText(contentLabel, content);
            contentLabel.color = HEADHUNTER_MSG_COLOR;
        }

        // Timestamp x = name button x + background width + 15; the background width was just set
        // by the name button's Refresh and SetMaxTotalWidth calls.
        Transform timeStampTransform = timeStampLabel.transform;
        timeStampTransform.localPosition = new Vector3(
          nameButton.opponentButton.localPosition.x + nameButton.opponentButtonBg.localScale.x + TIME_STAMP_TO_OPPONENT_BUTTON,
          timeStampTransform.localPosition.y,
          timeStampTransform.localPosition.z);

        // Puts the read icon right after the end of the timestamp text.
        if (readStatusIcon) {
            float textLength = GameUtils.GetTextSize(timeStampLabel).x;
            Transform readStatusTransform = readStatusIcon.transform;
            readStatusTransform.localPosition = new Vector3(timeStampTransform.localPosition.x + textLength, readStatusTransform.localPosition.y, readStatusTransform.localPosition.z);
        }

        // Background height is the text height plus 5, e.g. text 40 high gives 45.
        float contentHeight = GameUtils.GetTextSize(contentLabel).y;
        Transform contentBgTransform = contentBg.transform;
        contentBgTransform.localScale = new Vector3(contentBgTransform.localScale.x, contentHeight + 5, contentBgTransform.localScale.z);

        // With the 45 background: shadowY = -(45 + 60 - 0.92) = -104.08, and height = shadow scale
        // y + 104.08.
        float shadowY = -(contentBgTransform.localScale.y + TITLE_BACKGROUND_HEIGHT + SHADOW_TO_CONTENT);
        float shadowStartX = (isSendFromMe)? 0 : 640;
        shadowSprite.localPosition = new Vector3(shadowStartX, shadowY, 0.0f);
        height = shadowSprite.localScale.y - shadowY;
    }

    /// <summary>
    /// Same layout steps as UpdateChatContent, but with no gang tag, always the 230 width limit,
    /// and the name collider left as it is.
    /// </summary>
    private void UpdateHeadHunterContent(string opponentName, string content, string timeString, bool isSendFromMe) {
        nameButton.Refresh(opponentName);
        nameButton.SetMaxTotalWidth(playerNameMaxLength);

        if (replyButtonBg) {
            // Callers set cellType to Invitation or Application first, so this pass removes the
            // reply button and shows the content in black.
            if (cellType == CellType.General) {
                replyButtonBg.spriteName = chat.Is_send_from_me ? REPLY_APPEND_SPRITE_NAME : REPLY_DEFAULT_SPRITE_NAME;
            } else {
                Destroy(replyButtonBg.transform.parent.gameObject);
            }
        }

        HNLocalizationUtils.SetUILabelText(timeStampLabel, timeString);
        if (cellType == CellType.General || cellType == CellType.Postmaster) {
            Dictionary<string, string> contentDict = InterpretChatContent(content);
            if (contentDict == null) {
                return;
            }
            HNLocalizationUtils.SetUILabelText(contentLabel, contentDict[CONTENT_DISPLAY_KEY]);
            if (contentDict.ContainsKey(CONTENT_URL_KEY)) {
                this.url = contentDict[CONTENT_URL_KEY];
                contentLabel.color = Color.blue;
            } else {
                contentLabel.color = InterpretChatRgba(this.chat.Rgba);
            }
        } else {
            HNLocalizationUtils.SetUILabelText(contentLabel, content);
            contentLabel.color = HEADHUNTER_MSG_COLOR;
        }

        Transform timeStampTransform = timeStampLabel.transform;
        timeStampTransform.localPosition = new Vector3(
          nameButton.opponentButton.localPosition.x + nameButton.opponentButtonBg.localScale.x + TIME_STAMP_TO_OPPONENT_BUTTON,
          timeStampTransform.localPosition.y,
          timeStampTransform.localPosition.z);

        if (readStatusIcon) {
            float textLength = GameUtils.GetTextSize(timeStampLabel).x;
            Transform readStatusTransform = readStatusIcon.transform;
            readStatusTransform.localPosition = new Vector3(timeStampTransform.localPosition.x + textLength, readStatusTransform.localPosition.y, readStatusTransform.localPosition.z);
        }

        float contentHeight = GameUtils.GetTextSize(contentLabel).y;
        Transform contentBgTransform = contentBg.transform;
        contentBgTransform.localScale = new Vector3(contentBgTransform.localScale.x, contentHeight + 5, contentBgTransform.localScale.z);

        float shadowY = -(contentBgTransform.localScale.y + TITLE_BACKGROUND_HEIGHT + SHADOW_TO_CONTENT);
        float shadowStartX = (isSendFromMe) ? 0 : 640;
        shadowSprite.localPosition = new Vector3(shadowStartX, shadowY, 0.0f);
        height = shadowSprite.localScale.y - shadowY;
    }

    #endregion

    #region event handler

    /// <summary>
    /// Assigns onClick rather than adding to it, so each collider under the cell has this handler
    /// alone; Unity's default GetComponentsInChildren skips inactive objects.
    /// </summary>
    private void AddUIEventListener() {
        BoxCollider[] boxColliders = this.gameObject.GetComponentsInChildren<BoxCollider>();
        for (int index = 0; index < boxColliders.Length; index++) {
            UIEventListener.Get(boxColliders[index].gameObject).onClick = OnClickEvent;
        }
    }

    public void OnClickEvent(GameObject go) {
        // Buttons are recognised by name, e.g. "Button - Delete" gives buttonType "Delete".
        if (go.name.StartsWith("Button - ")) {
            string buttonType = go.name.Replace("Button - ", string.Empty);
            switch (buttonType) {
                case "Opponent":
                    // Postmaster cells leave the id at 0, and the check below then suppresses the
                    // view event, as it does for any non-positive id.
                    long opponentId = 0;
                    if (cellType == CellType.General) {
                        opponentId = chat.Opponent_id;
                    } else if (cellType == CellType.Invitation) {
                        opponentId = invitation.Inviter_id;
                    } else if (cellType == CellType.Application) {
                        opponentId = application.Player_id;
                    }
                    if (opponentId > 0) {
                        Messenger.Broadcast<long>(MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, opponentId);
                    }
                    break;

                case "Reply":
                    // Always reads chat; only General cells keep a reply button after layout.
                    Messenger.Broadcast<long, string>(MessengerEventType.TELEGRAM_REPLY_EVENT, chat.Opponent_id, chat.Opponent_name);
                    break;

                case "Delete":
                    // Delete removes a chat by Chat_id, or rejects the stored invitation or
                    // application.
                    if (cellType == CellType.General || cellType == CellType.Postmaster) {
                        Messenger.Broadcast<int>(MessengerEventType.TELEGRAM_DELETE_EVENT, chat.Chat_id);
                    } else if (cellType == CellType.Invitation) {
                        Messenger.Broadcast<TGangInvitation>(MessengerEventType.TELEGRAM_REJECT_GANG_INVITATION, invitation);
                    } else if (cellType == CellType.Application) {
                        Messenger.Broadcast<TGangApplication>(MessengerEventType.TELEGRAM_REJECT_GANG_APPLICATION, application);
                    }
                    break;

                default:
                    break;
            }
        } else if (go.name == "Background - Content") {
            if (cellType == CellType.Postmaster && url != null) {
                Messenger.Broadcast<string>(MessengerEventType.TELEGRAM_URL_NAV_EVENT, url);
            } else if (cellType == CellType.Invitation) {
                Messenger.Broadcast<TGangInvitation>(MessengerEventType.TELEGRAM_ACCEPT_GANG_INVITATION, invitation);
            } else if (cellType == CellType.Application) {
                Messenger.Broadcast<TGangApplication>(MessengerEventType.TELEGRAM_ACCEPT_GANG_APPLICATION, application);
            }
        }
    }

    #endregion

    #region helper functions

    /// <summary>
    /// Two floats are read as gray plus alpha, e.g. 0.1 and 0.5 give (0.1, 0.1, 0.1, 0.5); four
    /// floats are r, g, b, a.
    /// </summary>
    private static Color InterpretChatRgba(string rgbaStr) {
        if (string.IsNullOrEmpty(rgbaStr) || rgbaStr == "None") { return CONTENT_DEFAULT_COLOR; }

        float[] rgbas = GameUtils.ExtractFloatsFromString(rgbaStr);
        switch (rgbas.Length) {
            case 2:
                return new Color(rgbas[0], rgbas[0], rgbas[0], rgbas[1]);
            case 4:
                return new Color(rgbas[0], rgbas[1], rgbas[2], rgbas[3]);
            default:
                return CONTENT_DEFAULT_COLOR;
        }
    }

    /// <summary>
    /// Handles only the first link tag. Returns the display text, plus the url when a link was
    /// found, or null for empty input or an unterminated tag. Example: aaaaaa&lt;a
    /// href="bbbbbbb"&gt;ccccccccc&lt;/a&gt;ddddddddd gives url "bbbbbbb" and display
    /// "aaaaaacccccccccddddddddd".
    /// </summary>
    private static Dictionary<string, string> InterpretChatContent(string originalContent) {
        if (string.IsNullOrEmpty(originalContent)) { return null; }

        Dictionary<string, string> ret = new Dictionary<string, string>();
        StringBuilder sb = new StringBuilder();
        int urlHeadTagIndex = originalContent.IndexOf(@"<a href=""");
        if (urlHeadTagIndex >= 0) {
            string headString = originalContent.Substring(0, urlHeadTagIndex);
            sb.Append(headString);
            // 9 is the length of the opening text <a href=" so this is the index of the first url
            // character.
            int tagStartIndex = urlHeadTagIndex + 9;
            // Input that ends right after the opening text, such as: some string <a href=" ,
            // returns null.
            if (originalContent.Length <= tagStartIndex) { return null; }

            // The first closing quote and bracket is searched for from the link address start.
            int tagEndIndex = originalContent.IndexOf(@""">", tagStartIndex);
            if (tagEndIndex < 0) {
                return null;
            }
            string url = originalContent.Substring(tagStartIndex, tagEndIndex - tagStartIndex);

            // The search starts after the two-character closing quote and bracket; content with no
            // </a>, such as <a href="aaaaaaaaaa">bbbbbbbbbbbb, returns null.
            int tailTagStartIndex = originalContent.IndexOf(@"</a>", tagEndIndex + 2);
            if (tailTagStartIndex < 0) { return null; }

            string linkMessage = originalContent.Substring(tagEndIndex + 2, tailTagStartIndex - tagEndIndex - 2);
            sb.Append(linkMessage);

            // 4 is the length of </a>; any text after it is appended to the display text.
            if (originalContent.Length > (tailTagStartIndex + 4)) {
                sb.Append(originalContent.Substring(tailTagStartIndex + 4));
            }

            ret.Add(CONTENT_URL_KEY, url);
            ret.Add(CONTENT_DISPLAY_KEY, sb.ToString());
        } else {
            ret.Add(CONTENT_DISPLAY_KEY, originalContent);
        }

        return ret;
    }

    #endregion
    #region test function

    /// <summary>
    /// Logs parse results for a link with surrounding text, a link only, plain text, and three
    /// inputs that return null.
    /// </summary>
    public static void TestInterpretChatContent() {
        HNDebug.Log("------------ InterpretChatContent function test --------- ");
        string inputString = @"aaaaaa<a href=""bbbbbbb"">ccccccccc</a>ddddddddd";
        ChatContentTestCase(inputString);

        inputString = @"<a href=""abcdefgh""> test test test test              </a>";
        ChatContentTestCase(inputString);

        inputString = "some string, some string";
        ChatContentTestCase(inputString);

        inputString = @"some string <a href=""";
        ChatContentTestCase(inputString);

        inputString = @"<a href=""aaaaaaaaaa"">";
        ChatContentTestCase(inputString);

        inputString = @"<a href=""aaaaaaaaaa"">bbbbbbbbbbbb";
        ChatContentTestCase(inputString);
    }

    /// <summary>
    /// Logs an empty url when the result has no link, and logs a single "Invalid input" line when
    /// the result is null.
    /// </summary>
    private static void ChatContentTestCase(string input) {
        string debugString = "Input string : \"{0}\"\nOutput, url : \"{1}\", display : \"{2}\"";
        Dictionary<string, string> retDict = InterpretChatContent(input);
        string url = null;
        string display = null;
        if (retDict != null) {
            url = retDict.ContainsKey(CONTENT_URL_KEY)? retDict[CONTENT_URL_KEY] : string.Empty;
            display = retDict[CONTENT_DISPLAY_KEY];
            HNDebug.Log(string.Format(debugString, input, url, display));
        } else {
            HNDebug.Log("Invalid input : " + input);
        }
    }

    /// <summary>
    /// Logs the colors for a two-value and a four-value rgba string.
    /// </summary>
    private static void TestInterpretChatRgba() {
        HNDebug.Log("------------ InterpretChatRgba function test --------- ");
        string inputString = "{0.1f,  0.5f}";
        ChatRgbaTestCase(inputString);

        inputString = "{0.1f, 0.2f, 0.3f,  0.5f}";
        ChatRgbaTestCase(inputString);
    }

    private static void ChatRgbaTestCase(string input) {
        HNDebug.Log(InterpretChatRgba(input).ToString());
    }

    #endregion
}
