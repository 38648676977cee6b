/*
 * Holds static state for the current two-player game: table info, both player ids, play status,
 * game id and per-player tallies keyed by id. Reset must run before the maps are read by id,
 * because a missing key throws.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game context: all relevant information about the current
/// Custom poker game.
/// </summary>
public static class CASGameContext
{
    // TABLE INFO //////////////////////////////////////////

    public static BJTableInfo tableInfo = null;    
    public static long myId = 0;
    public static long opponentId = 0;    
    public static CASGamePlayStatus status = CASGamePlayStatus.None;
    public static long InvalidGameId = -1;
    /// <summary>
    /// Starts at InvalidGameId (-1), meaning no game id has been set.
    /// </summary>
    public static long currentGameId = InvalidGameId;
    public static bool opponentLeft = false;

    // PLAY RESULTS                           

    public static Dictionary<long, int> handsWonMap = new Dictionary<long, int>();    
    public static Dictionary<long, int> blackJackCountMap = new Dictionary<long, int>();
    public static Dictionary<long, long> biggestWonMap = new Dictionary<long, long>();
    public static Dictionary<long, long> stackMap = new Dictionary<long, long>();
    
    public static void Reset(long myId, long opponentId)
    {
        handsWonMap.Clear();
        blackJackCountMap.Clear();
        biggestWonMap.Clear();
        tableInfo = null;
        opponentLeft = false;

        CASGameContext.myId = myId;
        CASGameContext.opponentId = opponentId;
        long[] ids = { myId, opponentId };
        foreach (long id in ids)
        {
            handsWonMap[id] = 0;
            blackJackCountMap[id] = 0;
            biggestWonMap[id] = 0;
            // stackMap is zeroed for both ids but, unlike the other maps, is not cleared first.
            stackMap[id] = 0;
        }
    }
}
