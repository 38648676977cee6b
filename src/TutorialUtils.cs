/*
 * Holds the tutorial's progress and its feature-lock rules as shared static state, and builds fake
 * opponent, duel and result data for the scripted tutorial duel. Progress lives in
 * currentFixedStep, fixedStepsFinished and triggeredEvents. The static constructor fills them from
 * PlayerPrefs unless Settings.needSyncTUTProgressWithServer is set, and GoToNextFixedStep advances
 * the step and then either sends it to the server or saves it locally. Lock checks read the tables
 * keyed by LOCKED_BUTTONS and compare the player's level with NEW_FUNC_UNLOCKED_LEVELS, turning a
 * locked feature into localized alert text. The Is* properties sort the current step into tutorial
 * phases, and PopulateTutorialAssets lists the asset bundles that the tutorial clothing needs.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using P31RestKit;



/// <summary>
/// Every member is static, so the progress fields are shared by all callers and the static
/// constructor runs before first use.
/// </summary>
public class TutorialUtils
{
    /// <summary>
    /// Used as a flag: 1 once the step reaches END, 0 otherwise. The CurrentFixedStep setter keeps
    /// it in line with the step, and SavePrefs uses it to decide whether to keep the saved step.
    /// </summary>
    public static int fixedStepsFinished = 0;
    /// <summary>
    /// Raw step number matching TUTORIAL_FIXED_STEPS, where 0 means no step yet.
    /// TutorialHeadMessage reads this field directly, so it can see 0 before the CurrentFixedStep
    /// getter has turned it into INTRO.
    /// </summary>
    public static int currentFixedStep = 0;
    /// <summary>
    /// Maps each TUT_EVENT_* name to a counter and stays null until the static constructor runs
    /// LoadPrefs or SetDefaultTriggeredEvents.
    /// </summary>
    public static Hashtable triggeredEvents = null;


    /// <summary>
    /// PlayerPrefs keys shared by LoadPrefs, SavePrefs and ResetPrefs; renaming one orphans any
    /// progress already saved under the old key.
    /// </summary>
    public const string TUT_FIXED_STEPS_FINISHED = "TUTORIAL_FIXED_STEPS_FINISHED";
    public const string TUT_CURRENT_FIXED_STEP = "TUTORIAL_CURRENT_STEP";
    public const string TUT_TRIGGERED_EVENTS = "TUTORIAL_TRIGGERED_EVENTS";

    /// <summary>
    /// Keys of triggeredEvents: SetDefaultTriggeredEvents seeds each one with 0, and
    /// GetTriggeredEventValue looks them up by these exact strings.
    /// </summary>
    public const string TUT_EVENT_OUT_OF_ENERGY = "OUT_OF_ENERGY";
    public const string TUT_EVENT_OUT_OF_WAMPUM = "OUT_OF_WAMPUM";
    public const string TUT_EVENT_WIN = "WIN";
    public const string TUT_EVENT_LOSE = "LOSE";
    public const string TUT_EVENT_BLOCK = "BLOCK";
    public const string TUT_EVENT_REVIEW = "REVIEW";
    public const string TUT_EVENT_LEVEL_UP_TO_4 = "LEVEL_UP_TO_4";
	/// <summary>
	/// Written as Mv into the mocked duel opponent data.
	/// </summary>
	public const float TUT_WILDCAT_OPPONENT_MV = 180f;
    /// <summary>
    /// Bounty of the mocked wildcat opponent; MockDuelResultMessage pays an opponent's bounty out
    /// as both bounty and money.
    /// </summary>
    public const int TUT_WILDCAT_OPPONENT_BOUNTY = 200;
    public const int MIN_NPC_ID = 1000000000; // When the player_id >= this constant,
                                              // the player_id is not a real player,
                                              // it's a npc
      
    public static string[] TUT_STORE_ITEM_SLUGS = {
        "male_top_turndown01_linenblue",
        "male_top_turndown01_linenpurple",
        "male_top_turndown01_linenwhite",
        "female_dress_turndown01_cottonblue",
        "female_dress_turndown01_cottonred",
        "female_dress_turndown01_cottonyellow"
    };


    /// <summary>
    /// Features that can be gated by player level, numbered 0 to 18 in declaration order. The names
    /// on the last two rows are aliases that share an earlier value, so a table lookup by BLOCK
    /// finds the BLOCK_OPP entry.
    /// </summary>
    public enum LOCKED_BUTTONS
    {
        STORE,
        WILDCAT,
        SHITLIST,
        BLOCK_OPP,
        STEAL_GOLD,
        SEND_TELEGRAM,
        SEND_GIFT,
        VIEW_OPP_RANK,
        VIEW_OPP_SHITLIST,
        VIEW_LADDER,
        GENERAL_STORE,          
        GUN_SHOP,
        INDIAN_TRADING,
        GANGS,
        MOVIE,
        CASINO,
        // DASHBOARD_DO_GAMBLE and MISSIONS are level-up icons with an image of their own (LevelUpScene),
        // not locks; STORE_EXPRESSION matches no older feature.
        DASHBOARD_DO_GAMBLE, MISSIONS, STORE_EXPRESSION,
        /// <summary>
        /// Aliases add no new values, but Enum.GetNames still lists them, so LockedBtnsStatus emits
        /// a character for each alias as well.
        /// </summary>
        BLOCK = BLOCK_OPP, BUTTON_CASINO = CASINO, BUTTON_COIN_MOVIE = MOVIE, BUTTON_SHITLIST = SHITLIST,
        GUN_SHOP_BUTTON = GUN_SHOP, INDIAN_TRADING_BUTTON = INDIAN_TRADING, STORE_GUNS = GUN_SHOP, STORE_INDIAN = INDIAN_TRADING
    }

    /// <summary>
    /// Steps are numbered from 1, leaving 0 in currentFixedStep to mean that no step is set.
    /// </summary>
    public enum TUTORIAL_FIXED_STEPS
    {
         INTRO                = 1,
         PRACTICE             = 2,
         AIM_1                = 3,
         AIM_2                = 4,
         SETTINGS_1           = 5,
         SETTINGS_2           = 6,
         RELOAD_1             = 7,
         RELOAD_2             = 8,
         SIGN_UP              = 9,
         WILDCAT              = 10,
         MESSAGE_1            = 11,
         MESSAGE_2            = 12,
         MESSAGE_3            = 13,
         SCROLL               = 14,
         END                  = 15,
         /// <summary>
         /// These continue after END as 16, 17 and 18, so assigning any of them to CurrentFixedStep
         /// marks the tutorial finished; PRESS_START is another name for 1.
         /// </summary>
         CONTINUE_TUTORIAL, FIXED_LOSE3, FIXED_NEW_INVITED_GUY_STEP6, PRESS_START = INTRO
    }

    /// <summary>
    /// Entry points into the fixed steps, each equal to a step number; WILDCAT_INTRO and
    /// FIRST_WILDCAT_IN_POSTAL both resolve to 10.
    /// </summary>
    public enum FIRST_STEPS_FOR_TUTORIAL
    {
        GO_TO_PRACTICE = (int)TUTORIAL_FIXED_STEPS.INTRO, AIMING_COMIC = (int)TUTORIAL_FIXED_STEPS.PRACTICE,
        WILDCAT_INTRO = (int)TUTORIAL_FIXED_STEPS.WILDCAT, FIRST_WILDCAT_IN_POSTAL = (int)TUTORIAL_FIXED_STEPS.WILDCAT,
        SALOON_INTRO1 = (int)TUTORIAL_FIXED_STEPS.MESSAGE_1, SALOON_INTRO2 = (int)TUTORIAL_FIXED_STEPS.MESSAGE_2,
        SALOON_INTRO3 = (int)TUTORIAL_FIXED_STEPS.MESSAGE_3, BUY_ITEMS = (int)TUTORIAL_FIXED_STEPS.SCROLL, FINISH_ALL = (int)TUTORIAL_FIXED_STEPS.END
    }

    /// <summary>
    /// Equals 15; any step at or above it counts as finished.
    /// </summary>
    public const int FINAL_STEP = (int)TUTORIAL_FIXED_STEPS.END;
    
    /// <summary>
    /// Player level each feature needs. The table is public and mutable, and
    /// UpdateMovieCasinoLevelFromServerSettings overwrites the MOVIE and CASINO entries at runtime.
    /// Features missing here, such as MISSIONS, read as level 0 in ButtonCanBeUnlocked.
    /// </summary>
    public static Hashtable NEW_FUNC_UNLOCKED_LEVELS = new Hashtable
        {
           { LOCKED_BUTTONS.STORE       ,      2},
           { LOCKED_BUTTONS.WILDCAT     ,      2 },
           { LOCKED_BUTTONS.SHITLIST    ,      2 },
           { LOCKED_BUTTONS.STEAL_GOLD  ,      2 },
           { LOCKED_BUTTONS.SEND_TELEGRAM ,    2 },
           { LOCKED_BUTTONS.SEND_GIFT   ,      2 },
           { LOCKED_BUTTONS.VIEW_OPP_SHITLIST ,2 },
           { LOCKED_BUTTONS.GUN_SHOP       ,   2 },
           { LOCKED_BUTTONS.GENERAL_STORE   ,  2 },
           { LOCKED_BUTTONS.BLOCK_OPP     ,    4 },
           { LOCKED_BUTTONS.VIEW_LADDER      , 2 },
           { LOCKED_BUTTONS.VIEW_OPP_RANK     ,2 },
           { LOCKED_BUTTONS.INDIAN_TRADING    ,2 },
		   { LOCKED_BUTTONS.MOVIE,				1 },
		   { LOCKED_BUTTONS.CASINO,				1 },
           { LOCKED_BUTTONS.GANGS,				6 },
        };

    /// <summary>
    /// Selects the prompt format for each feature's lock message; MessageForLockedtFeature chooses
    /// its format arguments by matching the resolved text of this entry.
    /// </summary>
    private static Hashtable NEW_FUNC_LOCKED_PROMPTS = new Hashtable
        {
            {LOCKED_BUTTONS.STORE,          HNString.TEMP_LOCKED_PROMPT_FORMAT              }, 
            {LOCKED_BUTTONS.BLOCK_OPP,      HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.STEAL_GOLD,     HNString.TEMP_LOCKED_PROMPT_FORMAT              },
            {LOCKED_BUTTONS.SEND_TELEGRAM,  HNString.TEMP_LOCKED_PROMPT_FORMAT              },
            {LOCKED_BUTTONS.VIEW_OPP_SHITLIST, HNString.LEVEL_LOCKED_PROMPT_FORMAT          },
            {LOCKED_BUTTONS.VIEW_OPP_RANK,  HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.SHITLIST,       HNString.TEMP_LOCKED_PROMPT_FORMAT              },
            {LOCKED_BUTTONS.GUN_SHOP,       HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.INDIAN_TRADING, HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.VIEW_LADDER,    HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.CASINO,         HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
            {LOCKED_BUTTONS.MOVIE,          HNString.LEVEL_LOCKED_PROMPT_FORMAT             },
        };

    /// <summary>
    /// Localized display names that are inserted into the lock prompts.
    /// </summary>
    private static Hashtable NEW_FUNC_NAMES = new Hashtable
        {
            {LOCKED_BUTTONS.STORE,          HNString.LOCKED_BUTTONS_STORE                   }, 
            {LOCKED_BUTTONS.BLOCK_OPP,      HNString.LOCKED_BUTTONS_BLOCK_OPP               },
            {LOCKED_BUTTONS.STEAL_GOLD,     HNString.LOCKED_BUTTONS_STEAL_GOLD              },
            {LOCKED_BUTTONS.SEND_TELEGRAM,  HNString.LOCKED_BUTTONS_SEND_TELEGRAM           },
            {LOCKED_BUTTONS.VIEW_OPP_SHITLIST, HNString.LOCKED_BUTTONS_VIEW_OPP_SHITLIST    },
            {LOCKED_BUTTONS.VIEW_OPP_RANK,  HNString.LOCKED_BUTTONS_VIEW_OPP_RANK           },
            {LOCKED_BUTTONS.SHITLIST,       HNString.LOCKED_BUTTONS_SHITLIST                },
            {LOCKED_BUTTONS.GUN_SHOP,       HNString.LOCKED_BUTTONS_GUN_SHOP                },
            {LOCKED_BUTTONS.INDIAN_TRADING, HNString.LOCKED_BUTTONS_INDIAN_TRADING          },
            {LOCKED_BUTTONS.VIEW_LADDER,    HNString.LOCKED_BUTTONS_VIEW_LADDER             },
            {LOCKED_BUTTONS.MOVIE,          HNString.LOCKED_BUTTONS_MOVIE                   },
            {LOCKED_BUTTONS.CASINO,         HNString.LOCKED_BUTTONS_CASINO                  },
        };

    /// <summary>
    /// Used as a set: only the keys matter, and every value is null.
    /// </summary>
    public static Hashtable NEW_FUNC_NEED_TO_SHOW_IN_LEVEL_UP = new Hashtable
    {
        {LOCKED_BUTTONS.WILDCAT,          null},
        {LOCKED_BUTTONS.SHITLIST,          null},
        {LOCKED_BUTTONS.VIEW_LADDER,    null},       
        {LOCKED_BUTTONS.GENERAL_STORE,  null},       
        {LOCKED_BUTTONS.GUN_SHOP,       null},       
        {LOCKED_BUTTONS.INDIAN_TRADING, null},       
        {LOCKED_BUTTONS.MOVIE,          null},     
        {LOCKED_BUTTONS.CASINO,         null},        
    };

    /// <summary>
    /// Returns the localized description, or an empty string for a feature with no entry, such as
    /// STORE or MISSIONS.
    /// </summary>
    public static string GetNewFuncDesc(LOCKED_BUTTONS newFuncKey)
    {
        if (!NEW_FUNC_DESC.ContainsKey(newFuncKey))
            return string.Empty;
        
        return HNStrings.Get((HNString)NEW_FUNC_DESC[newFuncKey]);
    }

    /// <summary>
    /// Replaces two entries in the shared level table, so later ButtonCanBeUnlocked calls and level
    /// prompts use the new numbers; passing 3 and 5, for example, makes the movie prompt name level
    /// 3.
    /// </summary>
    public static void UpdateMovieCasinoLevelFromServerSettings(int movieUnlockLevel, int casinoUnlockLevel)
    {
        HNDebug.Log("UpdateMovieCasinoLevelFromServerSettings");
        NEW_FUNC_UNLOCKED_LEVELS[LOCKED_BUTTONS.MOVIE] = movieUnlockLevel;
        NEW_FUNC_UNLOCKED_LEVELS[LOCKED_BUTTONS.CASINO] = casinoUnlockLevel;
        HNDebug.Log("UpdateMovieCasinoLevelFromServerSettings" + NEW_FUNC_UNLOCKED_LEVELS[LOCKED_BUTTONS.MOVIE] + " " + NEW_FUNC_UNLOCKED_LEVELS[LOCKED_BUTTONS.CASINO]);
    }

    /// <summary>
    /// Works like PromptLockedFeature but hands dialogPopOffCallback to the alert. When no alert is
    /// shown because the feature lacks a table entry, the message is empty or another alert is
    /// already up, the callback is never given to AlertDialogModule.
    /// </summary>
    public static void PromptLockedFeatureInStore(LOCKED_BUTTONS lockedFeature, AlertDialogModule.DialogPopOffCallback dialogPopOffCallback) 
    {
        if (!IsLocked(lockedFeature)){
            return; }
        
        string message = MessageForLockedtFeature(lockedFeature);
        // An alert that is already on screen suppresses this prompt instead of queuing it.
        if (string.IsNullOrEmpty(message) || AlertDialogModule.CurrentAlerting)
            return;
            
        AlertDialogModule.Alert(null, message, null, HNStrings.Get(HNString.OK), null, null, dialogPopOffCallback);
    }
          /// <summary>
          /// Shows an OK-only alert that explains why a feature is unavailable, and returns
          /// silently in the same cases as PromptLockedFeatureInStore.
          /// </summary>
          public static void PromptLockedFeature(LOCKED_BUTTONS lockedFeature) 
    {
        if (!IsLocked(lockedFeature))
            return;
        
        string message = MessageForLockedtFeature(lockedFeature);
        if (string.IsNullOrEmpty(message) || AlertDialogModule.CurrentAlerting)
            return;
            
        AlertDialogModule.Alert(null, message, null, HNStrings.Get(HNString.OK), null, null);
    }
    
    /// <summary>
    /// True only when the feature has an entry in all three tables (prompt, name and level); the
    /// player's level is not checked. GANGS, for example, has a level but no prompt, so it never
    /// produces a message.
    /// </summary>
    private static bool IsLocked(LOCKED_BUTTONS lockedFeature)
    {
        return NEW_FUNC_LOCKED_PROMPTS.ContainsKey(lockedFeature) && NEW_FUNC_NAMES.ContainsKey(lockedFeature) && NEW_FUNC_UNLOCKED_LEVELS.ContainsKey(lockedFeature);
    }
    
    /// <summary>
    /// Resolves the prompt template, then tells which format it is by comparing its resolved text
    /// with each known format string. TEMP formats get the title-cased name as {0}. LEVEL formats
    /// get the required level as {0} and the name as {1}, so GUN_SHOP gives level 2 and the gun
    /// shop name. Any other text gives an empty string, which callers treat as no prompt.
    /// </summary>
    private static string MessageForLockedtFeature(LOCKED_BUTTONS lockedFeature)
    {
        HNString templateKey = (HNString)NEW_FUNC_LOCKED_PROMPTS[lockedFeature];
        string template = HNStrings.Get(templateKey);
        
        // If two formats resolve to the same text, the earlier branch wins.
        if (template == HNStrings.Get(HNString.TEMP_LOCKED_PROMPT_FORMAT)) {
            return string.Format(template, Misc.ToTitleCase(HNStrings.Get((HNString)NEW_FUNC_NAMES[lockedFeature])));
        } else if (template == HNStrings.Get(HNString.LEVEL_LOCKED_PROMPT_FORMAT)) {
            return string.Format(template, NEW_FUNC_UNLOCKED_LEVELS[lockedFeature], HNStrings.Get((HNString)NEW_FUNC_NAMES[lockedFeature]));
        } else if (template == HNStrings.Get(HNString.COMING_SOON_PROMPT)) {
            return template;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the text for the current step, or an empty string for steps with no entry, such as
    /// PRACTICE, RELOAD_2, SCROLL and END.
    /// </summary>
    public static string TutorialHeadMessage
    {
         get
         {
            if (TUTORIAL_HEAD_MESSAGES.ContainsKey((TUTORIAL_FIXED_STEPS)currentFixedStep))
                 return HNStrings.Get(TUTORIAL_HEAD_MESSAGES[(TUTORIAL_FIXED_STEPS)currentFixedStep]);
            else
                return string.Empty;
         }
    }
    
    private static Dictionary <TUTORIAL_FIXED_STEPS,HNString> TUTORIAL_HEAD_MESSAGES = new Dictionary<TUTORIAL_FIXED_STEPS,HNString>() 
    {
        { TUTORIAL_FIXED_STEPS.INTRO,           HNString.TUTORIAL_BEFORE_PRACTICE },
        { TUTORIAL_FIXED_STEPS.AIM_1,           HNString.TUTORIAL_GUY_AIM_1       },
        { TUTORIAL_FIXED_STEPS.AIM_2,           HNString.TUTORIAL_GUY_AIM_2       },
        { TUTORIAL_FIXED_STEPS.SETTINGS_1,      HNString.TUTORIAL_GUY_SETTINGS_1  },
        { TUTORIAL_FIXED_STEPS.SETTINGS_2,      HNString.TUTORIAL_GUY_SETTINGS_2  },
        { TUTORIAL_FIXED_STEPS.RELOAD_1,        HNString.TUTORIAL_GUY_RELOAD_1    },
        { TUTORIAL_FIXED_STEPS.SIGN_UP,         HNString.TUTORIAL_GUY_SIGN_UP     },
        { TUTORIAL_FIXED_STEPS.WILDCAT,         HNString.TUTORIAL_GUY_WILDCAT     },
        { TUTORIAL_FIXED_STEPS.MESSAGE_1,       HNString.TUTORIAL_GUY_MESSAGE_1   },
        { TUTORIAL_FIXED_STEPS.MESSAGE_2,       HNString.TUTORIAL_GUY_MESSAGE_2   },
        { TUTORIAL_FIXED_STEPS.MESSAGE_3,       HNString.TUTORIAL_GUY_MESSAGE_3   },
    };


    /// <summary>
    /// Descriptions read by GetNewFuncDesc. Unlike the prompt and name tables, this one also covers
    /// SEND_GIFT, GANGS, WILDCAT and GENERAL_STORE, but it has no STORE entry.
    /// </summary>
    private static Hashtable NEW_FUNC_DESC = new Hashtable()
    {
        { LOCKED_BUTTONS.SHITLIST           , HNString.LOCKED_BUTTONS_DESC_SHITLIST            },
        { LOCKED_BUTTONS.STEAL_GOLD         , HNString.LOCKED_BUTTONS_DESC_STEAL_GOLD          },
        { LOCKED_BUTTONS.SEND_TELEGRAM      , HNString.LOCKED_BUTTONS_DESC_SEND_TELEGRAM       },
        { LOCKED_BUTTONS.SEND_GIFT          , HNString.LOCKED_BUTTONS_DESC_SEND_GIFT           },
        { LOCKED_BUTTONS.VIEW_OPP_SHITLIST  , HNString.LOCKED_BUTTONS_DESC_VIEW_OPP_SHITLIST   },
        { LOCKED_BUTTONS.GUN_SHOP           , HNString.LOCKED_BUTTONS_DESC_GUN_SHOP            },
        { LOCKED_BUTTONS.BLOCK_OPP          , HNString.LOCKED_BUTTONS_DESC_BLOCK_OPP           },
        { LOCKED_BUTTONS.VIEW_LADDER        , HNString.LOCKED_BUTTONS_DESC_VIEW_LADDER         },
        { LOCKED_BUTTONS.VIEW_OPP_RANK      , HNString.LOCKED_BUTTONS_DESC_VIEW_OPP_RANK       },
        { LOCKED_BUTTONS.INDIAN_TRADING     , HNString.LOCKED_BUTTONS_DESC_INDIAN_TRADING      },
        { LOCKED_BUTTONS.GANGS              , HNString.LOCKED_BUTTONS_DESC_GANGS               },
        { LOCKED_BUTTONS.WILDCAT            , HNString.LOCKED_BUTTONS_DESC_WILDCAT             },
        { LOCKED_BUTTONS.GENERAL_STORE      , HNString.LOCKED_BUTTONS_DESC_GENERAL_STORE       },
        { LOCKED_BUTTONS.CASINO             , HNString.LOCKED_BUTTONS_DESC_CASINO              },
        { LOCKED_BUTTONS.MOVIE              , HNString.LOCKED_BUTTONS_DESC_MOVIE               },
 
    };

    /// <summary>
    /// Runs after all the static field initializers. In server-sync mode nothing is read from
    /// PlayerPrefs, so the step stays 0 until it is set from outside; in either mode
    /// triggeredEvents ends up non-null.
    /// </summary>
    static TutorialUtils()
    {
        if( !Settings.needSyncTUTProgressWithServer ) 
            LoadPrefs();
        // Handles a null or empty decode result, and also the server-sync path, where LoadPrefs
        // never ran.
        if (triggeredEvents == null || triggeredEvents.Count == 0)
            SetDefaultTriggeredEvents();
    }

    #region Prefs
    /// <summary>
    /// Reads the saved step only while the tutorial is unfinished, matching SavePrefs, which
    /// deletes that key once the tutorial is finished.
    /// </summary>
    static void LoadPrefs()
    {
        fixedStepsFinished = PlayerPrefs.GetInt(TUT_FIXED_STEPS_FINISHED, 0);
        
        if (fixedStepsFinished <= 0)
            currentFixedStep = PlayerPrefs.GetInt(TUT_CURRENT_FIXED_STEP, 0);
            
        triggeredEvents = (Hashtable)MiniJSON.JsonDecode(PlayerPrefs.GetString(TUT_TRIGGERED_EVENTS, string.Empty));
    }
    
    /// <summary>
    /// Writes the three progress values and flushes them with PlayerPrefs.Save. GoToNextFixedStep
    /// calls this only in local mode.
    /// </summary>
    public static void SavePrefs()
    {
        PlayerPrefs.SetInt(TUT_FIXED_STEPS_FINISHED, fixedStepsFinished);
        
        if (fixedStepsFinished > 0)
            PlayerPrefs.DeleteKey(TUT_CURRENT_FIXED_STEP);
        else
            PlayerPrefs.SetInt(TUT_CURRENT_FIXED_STEP, currentFixedStep);
        
        string jsonString = MiniJSON.JsonEncode(triggeredEvents);
        if (jsonString == null)
            jsonString = string.Empty;
        PlayerPrefs.SetString(TUT_TRIGGERED_EVENTS, jsonString);
            
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Restores a fresh tutorial: clears the saved keys and the in-memory state, reseeds the event
    /// counters with zeros and saves at once. The fields are set directly, so
    /// TUTORIAL_COMPLETE_EVENT is not broadcast and nothing is sent to the server.
    /// </summary>
    public static void ResetPrefs()
    {
        PlayerPrefs.DeleteKey(TUT_CURRENT_FIXED_STEP);
        currentFixedStep = 0;
        PlayerPrefs.DeleteKey(TUT_FIXED_STEPS_FINISHED);
        fixedStepsFinished = 0;
        PlayerPrefs.DeleteKey(TUT_TRIGGERED_EVENTS);
        SetDefaultTriggeredEvents();
        PlayerPrefs.Save();
    }
    #endregion

    /// <summary>
    /// Builds a string with one character per LOCKED_BUTTONS name, in Enum.GetNames order: 0 when
    /// the player's level already allows the feature, 1 while it is still locked. At level 3, for
    /// example, BLOCK_OPP (needs 4) gives 1 and STORE (needs 2) gives 0, and features with no level
    /// entry give 0.
    /// </summary>
    public static string LockedBtnsStatus()
    {
        var lockedButtonNames = Enum.GetNames(typeof(TutorialUtils.LOCKED_BUTTONS));
        string status = string.Empty;
        foreach (var btnItem in lockedButtonNames)
        {
            // Parsing the name yields the value that aliases share, so BLOCK and BLOCK_OPP always
            // produce the same character.
            status += ButtonCanBeUnlocked((TutorialUtils.LOCKED_BUTTONS)Enum.Parse(typeof(TutorialUtils.LOCKED_BUTTONS), btnItem)) ? "0" : "1";
        }
        return status;
    }
    #region TUTORIAL TRIGGERED EVENTS
     /// <summary>
     /// Replaces the table with a new one that holds every TUT_EVENT_* key at 0, discarding any
     /// counts held in memory.
     /// </summary>
     private static void SetDefaultTriggeredEvents()
    {
        triggeredEvents = new Hashtable();
        
        triggeredEvents.Add(TUT_EVENT_OUT_OF_ENERGY, 0);
        triggeredEvents.Add(TUT_EVENT_OUT_OF_WAMPUM, 0);
        triggeredEvents.Add(TUT_EVENT_WIN, 0);
        triggeredEvents.Add(TUT_EVENT_LOSE, 0);
        triggeredEvents.Add(TUT_EVENT_BLOCK, 0);
        triggeredEvents.Add(TUT_EVENT_REVIEW, 0);
        triggeredEvents.Add(TUT_EVENT_LEVEL_UP_TO_4, 0);
    }
    #endregion


    #region FIXED STEPS


    /// <summary>
    /// True once the step has reached END or beyond.
    /// </summary>
    public static bool FixedStepsFinished {
            get 
            {
                return fixedStepsFinished > 0 ? true : false;
            }
    }

        

    /// <summary>
    /// In local mode, an unfinished tutorial whose step is 0 is moved on first read to the smallest
    /// enum value, INTRO (1), because Enum.GetValues sorts by value. In server-sync mode 0 comes
    /// back unchanged. Every Is* property reads through here, so a read can change the step.
    /// </summary>
    public static int CurrentFixedStep
    {
        get
        {
            if (!Settings.needSyncTUTProgressWithServer && currentFixedStep == 0 && !FixedStepsFinished)
            {
                TUTORIAL_FIXED_STEPS[] steps = (TUTORIAL_FIXED_STEPS[])Enum.GetValues(typeof(TUTORIAL_FIXED_STEPS));
                currentFixedStep = (int)steps.GetValue(0);
            }
            return currentFixedStep;
        }
        // Keeps fixedStepsFinished consistent with the step. Any value of 15 or more marks
        // completion and broadcasts TUTORIAL_COMPLETE_EVENT on every set, even when the tutorial
        // is already finished; a lower value reopens it.
        set
        {
            currentFixedStep = value;
            if (currentFixedStep >= (int)TUTORIAL_FIXED_STEPS.END)
            {
                fixedStepsFinished = 1;
                Messenger.Broadcast(MessengerEventType.TUTORIAL_COMPLETE_EVENT);
            }
            else
			{
                fixedStepsFinished = 0;
			}
        }
    }
	
    

    /// <summary>
    /// Accepts a step name in any case and sets it through the property, so the completion side
    /// effects apply. Null or empty means END, which finishes the tutorial. Enum.Parse throws
    /// ArgumentException for an unknown name and also accepts a numeric string, so "12" gives
    /// MESSAGE_2.
    /// </summary>
    public static void SetCurrentFixedStepByName(string stepName)
    {
        if (string.IsNullOrEmpty(stepName)) {
            CurrentFixedStep = (int)TUTORIAL_FIXED_STEPS.END;
        } else {
            CurrentFixedStep = (int)Enum.Parse(typeof(TUTORIAL_FIXED_STEPS), stepName.ToUpper());
        }
    }


    /// <summary>
    /// Advances one step and persists it. The increment reads through the getter, so from a fresh
    /// local state 0 first becomes 1 and the step lands on 2. Returns the new step.
    /// </summary>
    public static int GoToNextFixedStep()
    {
        CurrentFixedStep ++;
        // Progress goes either to the server or to PlayerPrefs, never to both.
        if (Settings.needSyncTUTProgressWithServer)
        {
            HNMessageHandler.instance.SendSetHNUTutorialFixedStepMessage();
        }
        else
        {
            SavePrefs();
        }

        // Reached when moving from 14 to 15; the setter has already broadcast completion. Each
        // controller instance that is set is then told the tutorial ended, and this happens on
        // every call that lands at or past END.
        if (currentFixedStep >= (int)TUTORIAL_FIXED_STEPS.END)
        {
            if (HNTapjoyController.instance)
                HNTapjoyController.instance.FinishTutorial();

            if (HNMATController.instance)
                HNMATController.instance.FinishTutorial();
        }

        return CurrentFixedStep;
    }
    #endregion

    /// <summary>
    /// Returns the stored counter, or -1 after logging a warning when the name is not a key. The
    /// unboxing cast needs the stored value to be an int.
    /// </summary>
    public static int GetTriggeredEventValue(string eventName)
    {
        if (!triggeredEvents.Contains(eventName))
        {
            HNDebug.LogWarning("Can not find tutorial triggered event " + eventName);
            return -1;
        }
        else
            return (int)triggeredEvents[eventName];
 
    }


    /// <summary>
    /// Compares the current player's level with the required level. A feature with no table entry
    /// converts null to 0, so it is unlockable at any non-negative level. UserContext.instance.me
    /// must be set.
    /// </summary>
    public static bool ButtonCanBeUnlocked(LOCKED_BUTTONS button) 
    {
        int level = UserContext.instance.me.Level;
        bool canBeUnlocked =  level >= Convert.ToInt32(NEW_FUNC_UNLOCKED_LEVELS[button]);
        return canBeUnlocked;
    }
    
    
    /// <summary>
    /// Covers steps before SIGN_UP (1 to 8, or 0 in server mode). SIGN_UP itself (9) counts as
    /// neither IsLevel1 nor IsLevel2.
    /// </summary>
    public static bool IsLevel1
    {
        get
        {
            return !FixedStepsFinished && CurrentFixedStep < (int)TUTORIAL_FIXED_STEPS.SIGN_UP;
        }
    }
    
    public static bool IsLevel2
    {
        get
        {
            return !FixedStepsFinished && CurrentFixedStep > (int)TUTORIAL_FIXED_STEPS.SIGN_UP;
        }
    }
    
    public static bool IsWildcat
    {
        get
        {
            return !FixedStepsFinished && CurrentFixedStep == (int)TUTORIAL_FIXED_STEPS.WILDCAT;
        }
    }
    
    /// <summary>
    /// The opposite of IsLevel1 except at SIGN_UP: true once the tutorial is finished or the step
    /// is past 9.
    /// </summary>
    public static bool IsAfterPractice
    {
        get
        {
            return FixedStepsFinished || CurrentFixedStep > (int)TUTORIAL_FIXED_STEPS.SIGN_UP;
        }
    }
    
    /// <summary>
    /// Covers steps MESSAGE_1 to MESSAGE_3 (11 to 13).
    /// </summary>
    public static bool IsSaloonMessages
    {
        get
        {
            return !FixedStepsFinished && CurrentFixedStep > (int)TUTORIAL_FIXED_STEPS.WILDCAT && CurrentFixedStep < (int)TUTORIAL_FIXED_STEPS.SCROLL;
        }
    }
    
    /// <summary>
    /// Covers steps below RELOAD_1, that is, up to SETTINGS_2 (6).
    /// </summary>
    public static bool IsBeforeReload
    {
        get
        {
            return !FixedStepsFinished && CurrentFixedStep < (int)TUTORIAL_FIXED_STEPS.RELOAD_1;
        }
    }
    
    public static bool IsSettings
    {
        get
        {
            return !FixedStepsFinished && (CurrentFixedStep == (int)TUTORIAL_FIXED_STEPS.SETTINGS_1 || CurrentFixedStep == (int)TUTORIAL_FIXED_STEPS.SETTINGS_2);
        }
    }

    /// <summary>
    /// Builds the scripted wildcat opponent. Its dressing is the same table that
    /// PopulateTutorialAssets preloads.
    /// </summary>
    private static TPlayer MockPlayerForWildcat()
    {
        TPlayer tplayer = new TPlayer();

        // An id of -1 is below MIN_NPC_ID, so a check for ids at or above that constant does not
        // treat this opponent as an NPC.
        tplayer.Id = -1;
        tplayer.Name = "El Feo";
        tplayer.Level = 1;
        tplayer.Bounty = TUT_WILDCAT_OPPONENT_BOUNTY;
        tplayer.Dressing = MiniJSON.JsonEncodeToBinary(GetNpcDressing());
        tplayer.State = PLAYER_STATE.FREE;

        return tplayer;

    }

    /// <summary>
    /// Maps each clothing slot to an item slug. PopulateTutorialAssets reads these values, so a
    /// slug added here is preloaded too.
    /// </summary>
    private static Hashtable GetNpcDressing()
    {
        Hashtable dressing = new Hashtable();
        dressing["bodybase"] = "male_bodybase_001_007";
        dressing["head"] = "male_head_narrow_default";
        dressing["top"] = "male_top_jacketwithbulletbelt01_mexicanleather";
        dressing["bottom"] = "male_bottom_jeans04_clothcyan";
        dressing["boots"] = "male_boots_westernboots01_mexicanleather";
        dressing["beard"] = "male_beard_goatee03_black";
        dressing["hat"] = "male_hat_cowboy08_leatherblack";

        return dressing;
    }

    /// <summary>
    /// The values are boxed floats. GetTutRobotInfo unboxes them with (float) casts, which throw
    /// InvalidCastException if a literal here becomes a double.
    /// </summary>
    private static Hashtable GetTutRobotSkill()
    {
        Hashtable robotSkill = new Hashtable();
        robotSkill["minDamage"] = 5.0f;
        robotSkill["maxDamage"] = 15.0f;
        robotSkill["minFireInterval"] = 1.0f;
        robotSkill["maxFireInterval"] = 2.0f;
        robotSkill["shootRatio"] = 0.35f;

        return robotSkill;

    }

    /// <summary>
    /// Copies the fixed skill table onto a new RobotInfo: 5 to 15 damage, one shot every 1 to 2
    /// seconds, and a shoot ratio of 0.35.
    /// </summary>
    public static RobotInfo GetTutRobotInfo()
    {
        RobotInfo robot = new RobotInfo(true);
        Hashtable robotSkill = GetTutRobotSkill();
        robot.minDamage = (float)robotSkill["minDamage"];
        robot.maxDamage = (float)robotSkill["maxDamage"];
        robot.minFireInterval = (float)robotSkill["minFireInterval"];
        robot.maxFireInterval = (float)robotSkill["maxFireInterval"];
        robot.shootRatio = (float)robotSkill["shootRatio"];

        return robot;
    }

    /// <summary>
    /// Builds the incoming challenge for the tutorial wildcat duel from the mock opponent and a
    /// fixed localized reason.
    /// </summary>
    public static ChallengedMessage MockChallengedMessage()
    {
        HNPlayer opponent = new HNPlayer(MockPlayerForWildcat());

        return new ChallengedMessage()
        {
            Opponent = opponent,
            Challenge_reason = GetChallengeReason(),
        };
    }
    
    /// <summary>
    /// Fills both sides of a fake duel start. The player gets 115 HP and a revolver, plus dynamite
    /// at the WILDCAT step; the opponent gets 100 HP, a revolver and dynamite.
    /// </summary>
    public static DuelStartMessage MockDuelStartMessage(HNPlayer opponent)
    {
        DuelStartMessage msg = new DuelStartMessage();
        MockPlayerDataInDuelStartMessage(msg);
        MockOpponentDataInDuelStartMessage(msg, opponent);
        return msg;
    }

    private static void MockPlayerDataInDuelStartMessage(DuelStartMessage msg)
    {
        msg.My_data = new TPlayerData();
        msg.My_data.Max_hp = 115;
        msg.My_data.Hp = 115;
        msg.My_data.Base_hp = 115;
        // Reads the step through the property, so in local mode an unset step is first moved to
        // INTRO.
        if (CurrentFixedStep == (int)TUTORIAL_FIXED_STEPS.WILDCAT){
            msg.My_data.Duel_secondary_item = MockDynamiteItem();
        }
        msg.My_data.Duel_weapon_item = MockRevolverItem();
    }

    /// <summary>
    /// Builds plain player data with 100 HP; a null weapon falls back to the mock revolver.
    /// </summary>
    public static TPlayerData MockPlayerData (TPlayerItem weapon = null)
    {
        TPlayerData playerData = new TPlayerData();
        playerData.Max_hp = 100;
        playerData.Hp = 100;
        playerData.Base_hp = 100;
        if (weapon == null)
             playerData.Duel_weapon_item = MockRevolverItem();
        else
             playerData.Duel_weapon_item = weapon;
        return playerData;
    }

    /// <summary>
    /// The opponent always carries dynamite, whatever the step, and its stand-state duration ranges
    /// from 1.5 to 5.5.
    /// </summary>
    private static void MockOpponentDataInDuelStartMessage(DuelStartMessage msg, TPlayer opponent)
    {
        msg.Opponent_data = new TPlayerData();
        msg.Opponent_data.Duel_weapon_item = MockRevolverItem();
        msg.Opponent_data.Duel_secondary_item = MockDynamiteItem();
        msg.Opponent_data.Max_hp = 100;
        msg.Opponent_data.Hp = 100;
        msg.Opponent_data.Base_hp = 100;
        msg.Opponent_data.Protection = 0;
        // Only the id comes from the opponent passed in; every other value here is fixed.
        msg.Opponent_data.Player_id = opponent.Id;
        msg.Opponent_data.State = 1;
        msg.Opponent_data.Mv = TUT_WILDCAT_OPPONENT_MV;
        msg.Opponent_data.Stand_state_duration_min = 1.5;
        msg.Opponent_data.Stand_state_duration_max = 5.5;
    }

    /// <summary>
    /// Each call returns a new item, so a caller can change it without touching other mock data.
    /// </summary>
    private static TPlayerItem MockDynamiteItem()
    {
        TPlayerItem item = new TPlayerItem();
        item.Slug = "dynamite_1";
        item.Level = 1;
        item.Mastery_point = 20;
        return item;
    }

    // 假枪描述表
    private static Gun MockRevolverDesc()
    {
        // Revolver stats: 6 rounds, one single-pellet bullet per shot, 21 body and 39 head damage,
        // and 0.4 between shots.
        Gun gun = new Gun()
        {
            Weapon_type = WEAPON_TYPE.REVOLVER,
            Slug = "rusty-revolver",
            Bullet_count = 6,
            Bullets_per_shoot = 1,
            Pellets_per_bullet = 1,
            Pellet_spread_radius = 0,
            Damage_shoot = 21,
            Damage_head_shoot = 39,
            Shoot_interval = 0.4f,
        };

        // Camera-shake settings that are serialized into gun.Effects. Only the second entry
        // carries the isHeadShot key.
        ArrayList effects = new ArrayList();

        // 人物中枪屏幕效果描述
        effects.Add(new Hashtable()
        {
            {"effect", "ShakeCameraEffect"},
            {"intensity", 3.0f},
            {"duration", 0.3f},
            {"speed", 560f},
            {"decay", 0.025f},
        });

        // 人物爆头屏幕效果描述
        effects.Add(new Hashtable()
        {
            {"effect", "ShakeCameraEffect"},
            {"intensity", 3.7f},
            {"duration", 0.5f},
            {"speed", 870f},
            {"decay", 0.025f},
            {"isHeadShot", true},
        });

        // Stored as encoded binary, the same way the mock player's dressing is.
        gun.Effects = MiniJSON.JsonEncodeToBinary(effects);

        return gun;
    }

    /// <summary>
    /// Each call returns a new item, with the same slug that MockRevolverDesc describes.
    /// </summary>
    private static TPlayerItem MockRevolverItem()
    {
        TPlayerItem item = new TPlayerItem();
        item.Slug = "rusty-revolver";
        item.Level = 1;
        item.Mastery_point = 20;
        return item;
    }

    // 假霰弹枪描述表
    private static Gun MockShotgunDesc()
    {
        // Shotgun stats: 2 rounds, each firing 20 pellets over a spread radius of 55, with 35
        // damage to body and head alike. Unlike the revolver, it sets Default_slug and has no
        // effects or shoot interval.
        return new Gun()
        {
            Weapon_type = WEAPON_TYPE.SHOTGUN,
            Default_slug = "shotgun",
            Slug = "rusty-shotgun",
            Bullet_count = 2,
            Bullets_per_shoot = 1,
            Pellets_per_bullet = 20,
            Pellet_spread_radius = 55,
            Damage_shoot = 35,
            Damage_head_shoot = 35,
        };
    }

    /// <summary>
    /// Declares the player the winner and pays the opponent's bounty as both bounty and money;
    /// against an opponent with a bounty of 200, that is 200 and 200.
    /// </summary>
    public static DuelResult2Message MockDuelResultMessage(DuelContext duelContext)
    {
        return new DuelResult2Message()
        {
            Winner = duelContext.me,
            Loser = duelContext.opponent,
            Winner_collected_bounty = duelContext.opponent.Bounty,
            Winner_collected_money = duelContext.opponent.Bounty,
            Result = DUEL_RESULT_CODE.DUEL_FINISHED,
            Desc = HNStrings.Get(HNString.TUTORIAL_WIN_DUEL_TITLE),
        };
    }

    private static string GetChallengeReason()
    {
        return HNStrings.Get(HNString.TUT_CHALLENGE_REASON_3);
    }

	/// <summary>
	/// Adds to assets the bundle names for the tutorial store clothes and the NPC's outfit. Slugs
	/// pass through a set first, so one that appears in both lists is handled once. Because assets
	/// is a HashSet, names already in it are ignored.
	/// </summary>
	public static void PopulateTutorialAssets(HashSet<string> assets)
    {
        HashSet<string> itemSlugs = new HashSet<string>();
        foreach (string itemSlug in TutorialUtils.TUT_STORE_ITEM_SLUGS) {
            itemSlugs.Add(itemSlug);
        }

        Hashtable dressing = TutorialUtils.GetNpcDressing();
        // The foreach casts each dressing value to string, so a non-string value would throw.
        foreach (string itemSlug in dressing.Values) {
            itemSlugs.Add(itemSlug);
        }
        
        // Each slug adds its own bundle. Every slug except a head also adds the bundle of its base
        // slug.
        foreach (string itemSlug in itemSlugs) 
        {
            // Add item slug as an asset directly
            assets.Add(itemSlug + ".assetbundle");

            // Head slugs add only their own bundle, with no base bundle.
            if (itemSlug.Contains("_head_")) {
                continue;
            }

            // Add base item slug as an asset
            // e.g. "male_top_turndown01_linenpurple" -> "male_top_turndown01"
            string baseItemSlug = Regex.Replace(itemSlug, @"(\w+_\w+_\w+)_\w+", @"$1");
            // Because \w also matches underscores, the greedy group in the regex above keeps
            // everything up to the last underscore whenever there are at least three. For example,
            // "male_bodybase_001_007" gives "male_bodybase_001", and "a_b_c_d_e" gives "a_b_c_d".
            // With fewer than three underscores nothing matches, the slug comes back unchanged,
            // and this Add has no effect.
            assets.Add(baseItemSlug + ".assetbundle");
        }
    }
}
