/*
 * Leaderboard event payload structs, each holding only the values passed to its constructor for
 * listeners to read.
 */
using System.Collections.Generic;
using UnityEngine;
using LeaderBoardSystem;
using LeaderBoardSystem.Models;


namespace GameEvents
{
    /// <summary>
    /// Being a struct, this payload is copied when passed, but dataList is a reference, so every
    /// copy shares the same list.
    /// </summary>
    public struct LBEventOnGetListPlayerRankData
    {
        public List<LBPlayerData> dataList;
        public bool isContainOwnUserData;
        public bool IsMerge;
        public LBEventOnGetListPlayerRankData(List<LBPlayerData> dataList, bool isContainOwnUserData, bool isMerge)
        {
            this.dataList = dataList;
            this.isContainOwnUserData = isContainOwnUserData;
            this.IsMerge = isMerge;
        }
    }

    public struct LBEventOnGetUserRankData
    {
        public LBPlayerData playerRankData;

        public LBEventOnGetUserRankData(LBPlayerData playerRankData)
        {
            this.playerRankData = playerRankData;
        }
    }
    
    public struct LBEventRefreshPanel
    {
        public bool IsAddNextPageData;

        public LBEventRefreshPanel(bool isAddNextPageData)
        {
            IsAddNextPageData = isAddNextPageData;
        }
    }

    public struct LBEventOnLoginGGsuccess
    {
        public LBPlayerData UserData;

        public LBEventOnLoginGGsuccess(LBPlayerData userData)
        {
            UserData = userData;
        }
    }
    
    public struct LBEventPushUserScore
    {
        /// <summary>
        /// The score is a long, so it can carry values beyond the int range that GameStatistics
        /// uses for its scores.
        /// </summary>
        public long score;

        public LBEventPushUserScore(long score)
        {
            this.score = score;
        }
    }

}
