/*
 * Exposes the current user's data as static properties: id, name, wampum, dressing and chips
 * forward to UserContext.instance, alongside static tutorial and chip-pack settings.
 * availableChips subtracts this user's entry in CASGameContext.stackMap when the game id equals
 * InvalidGameId.
 */
using System.Collections.Generic;

/// <summary>
/// Casino information and settings.
/// </summary>
public static class CASUserContext
{
    public static int tutorialBonus = 0;
    public static BJTutorialLevel tutorialLevel = 0;
    public static int updateDurationItemInterval = 5;
    public static List<BJChipPackInfo> chipPacks = new List<BJChipPackInfo>();

    public static long id { get {
            return UserContext.instance.me.Id;
        } }

    public static string name { get {
            return UserContext.instance.me.Name;
        } }

    public static int wampum
    {
        get
        {
            return UserContext.instance.me.Wampum;
        }
        set
        {
            UserContext.instance.me.Wampum = value;
        }
    }

    public static byte[] dressing { get {
            return UserContext.instance.me.Dressing;
        } }

    public static long chips
    {
        get
        {
            return UserContext.instance.casinoChips;
        }
        set
        {
            UserContext.instance.casinoChips = value;
        }
    }
    
    public static long availableChips
    {
        get 
        {
            long stack = 0;
            // The stack is subtracted only while currentGameId is InvalidGameId; otherwise all
            // chips count as available.
            if (CASGameContext.currentGameId == CASGameContext.InvalidGameId)
                // or myId, they're set at the same
                stack = CASGameContext.stackMap[UserContext.instance.me.Id];
            
            // For example, 5,000 chips with a recorded stack of 1,200 gives 3,800.
            return chips-stack;
        }
    }
}
