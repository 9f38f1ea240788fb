/*
 * Connects Google Play Games leaderboards to the game's leaderboard UI through the UniRx
 * MessageBroker. On Start it activates Play Games and signs the user in, then publishes the
 * profile once authenticated. Request events received while the object is enabled trigger score
 * loads. Each callback resolves user ids to profiles with Social.LoadUsers, converts them to
 * LBPlayerData, and publishes either a list or the player's own entry. The first-page load stores
 * the page token and requests the next page one second after publishing. Subscriptions and timers
 * share one CompositeDisposable, which OnDisable clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvents;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using LeaderBoardSystem.Models;
using UnityEngine;
using UniRx;
using UnityEngine.SocialPlatforms;
using ILeaderboard = UnityEngine.SocialPlatforms.ILeaderboard;

namespace Publish
{
    public class AndroidGGLeaderboardManager : Singleton<AndroidGGLeaderboardManager>
    {
        /// <summary>
        /// The latest first-page result, stored by OnGetRankData.
        /// </summary>
        private LeaderboardScoreData currentData;
        /// <summary>
        /// Continuation token for LoadMoreScores. When it is null, GetNextPageData publishes an
        /// empty list instead of loading.
        /// </summary>
        private ScorePageToken nextPageToken;
        CompositeDisposable disposable;

        public void WarmUp()
        {
        }

        private void Awake()
        {
            // Created in Awake so it already exists when OnEnable adds subscriptions to it.
            disposable = new CompositeDisposable();
        }

        private void OnEnable()
        {
            // Each broker event type is mapped to one request method. These subscriptions live
            // only while the component is enabled.
            MessageBroker.Default.Receive<LBEventRequestUserRankData>()
                .Subscribe((LBEventRequestUserRankData @event) => { RequestUserRankInfo(); })
                .AddTo(disposable);

            MessageBroker.Default.Receive<LBEventRequestRankData>()
                .Subscribe((LBEventRequestRankData @event) => { RequestFirstPage(); })
                .AddTo(disposable);

            MessageBroker.Default.Receive<LBEventRequestNextPageRankData>()
                .Subscribe((LBEventRequestNextPageRankData @event) => { GetNextPageData(); })
                .AddTo(disposable);

            MessageBroker.Default.Receive<LBEventPushUserScore>()
                .Subscribe((@event) => { PostScoreToLeaderBoard(@event.score); })
                .AddTo(disposable);
            
            MessageBroker.Default.Receive<LBShowLeaaderBoard>()
                .Subscribe((@event) => { ShowLeaderBoard(); })
                .AddTo(disposable);
        }

        private void OnDisable()
        {
            // Clear disposes the current subscriptions and pending timers but leaves the container
            // usable, so re-enabling subscribes again.
            disposable.Clear();
        }

        // Start is called before the first frame update
        void Start()
        {
            Debug.Log("GGLogin");
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            // Makes Play Games the Social platform. Social.localUser, Social.ReportScore and
            // Social.ShowLeaderboardUI below rely on this.
            PlayGamesPlatform.Activate();

            GGLogin();
        }

        public void GGLogin()
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("Login success " + Social.localUser.userName);
                    // Publishes one frame after the callback. The profile goes out with Rank -1
                    // and Score 0 as its initial values.
                    Observable.TimerFrame(1).Subscribe((l =>
                        {
                            PlayGamesUserProfile user = (PlayGamesUserProfile) Social.localUser;
                            MessageBroker.Default.Publish(new LBEventOnLoginGGsuccess(new LBPlayerData()
                            {
                                Id = user.id,
                                Name = user.userName,
                                AvatarUrl = user.AvatarURL,
                                Rank = -1,
                                Score = 0
                            }));
                        }))
                        .AddTo(disposable);
                }
                else
                {
                    Debug.Log("Login failure");
                }
            });
        }

        public void RequestUserRankInfo()
        {
            Debug.Log("Get User Rank Data");
            // Player-centred load of up to 25 public daily scores around the local player.
            PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID_PLACEHOLDER",
                LeaderboardStart.PlayerCentered,
                25,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.Daily,
                OnGetUserRankData);
        }

        private void OnGetUserRankData(LeaderboardScoreData data)
        {
            // Null, invalid or error results are dropped without publishing, so listeners get no
            // reply to this request.
            if (data == null || !data.Valid || data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank cua nguoi choi");
                return;
            }

            List<string> userIds = new List<string>();
            foreach (IScore score in data.Scores)
            {
                userIds.Add(score.userID);
            }

            List<IScore> scoreDataList = data.Scores.ToList();
            Social.LoadUsers(userIds.ToArray(), users =>
            {
                List<LBPlayerData> scoreData = new List<LBPlayerData>();
                foreach (IUserProfile userProfile in users)
                {
                    // Only the local player's profile is kept from the page of neighbours.
                    if (userProfile.id == Social.localUser.id)
                    {
                        IScore playerScore = scoreDataList.Find(score => score.userID == userProfile.id);
                        PlayGamesUserProfile user = (PlayGamesUserProfile) userProfile;
                        scoreData.Add(new LBPlayerData()
                        {
                            Id = user.id,
                            Name = user.userName,
                            AvatarUrl = user.AvatarURL,
                            Rank = playerScore.rank,
                            Score = playerScore.value
                        });
                        Debug.Log("OnGetUserRankData Id : " + playerScore.userID);
                        Debug.Log("OnGetUserRankData Score : " + playerScore.value);
                    }
                }
                
                LBPlayerData playerData = new LBPlayerData();

                // Publishes null unless exactly one matching profile was found.
                if (scoreData.Count == 1)
                {
                    playerData = scoreData[0];
                }
                else
                {
                    playerData = null;
                }

                MessageBroker.Default.Publish(new LBEventOnGetUserRankData(playerData));
            });
        }

        public void RequestFirstPage()
        {
            Debug.Log("Get First Page");
            // Loads the top 25 public daily scores. This page resets the token chain that
            // GetNextPageData follows.
            PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID_PLACEHOLDER",
                LeaderboardStart.TopScores,
                25,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.Daily,
                OnGetRankData);
        }

        public void GetNextPageData()
        {
            if (nextPageToken != null)
            {
                Debug.Log("Get Next Page");
                PlayGamesPlatform.Instance.LoadMoreScores(nextPageToken, 25, OnGetNextPageData);
            }
            else
            {
                // Publishes an empty list with the flags false and true. The last argument is true
                // on every later-page reply and false only on the first page.
                MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(new List<LBPlayerData>(), false,
                    true));
            }
        }

        private void OnGetNextPageData(LeaderboardScoreData data)
        {
            if (data == null || !data.Valid || data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank!");
                return;
            }
            // The token advances before profiles load, so a request that arrives meanwhile
            // continues from the newer page.
            nextPageToken = data.NextPageToken;

            List<string> userIds = new List<string>();
            foreach (IScore score in data.Scores)
            {
                userIds.Add(score.userID);
            }

            List<IScore> scoreDataList = data.Scores.ToList();
            Social.LoadUsers(userIds.ToArray(), users =>
            {
                List<LBPlayerData> scoreData = new List<LBPlayerData>();
                bool isUserOnLineData = false;
                string playGamesId = Social.localUser.id;
                foreach (IUserProfile userProfile in users)
                {
                    // Each profile is matched back to its score by user id to get its rank and
                    // value.
                    IScore playerScore = scoreDataList.Find(score => score.userID == userProfile.id);
                    PlayGamesUserProfile user = (PlayGamesUserProfile) userProfile;
                    scoreData.Add(new LBPlayerData()
                    {
                        Id = user.id,
                        Name = user.userName,
                        AvatarUrl = user.AvatarURL,
                        Rank = playerScore.rank,
                        Score = playerScore.value
                    });

                    // Marks whether the local player appears on this page.
                    if (user.id == playGamesId)
                    {
                        isUserOnLineData = true;
                    }
                }

                MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(scoreData, isUserOnLineData, true));
            });
        }

        private void OnGetRankData(LeaderboardScoreData data)
        {
            if (data == null || !data.Valid || data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank!");
                return;
            }

            // The token saved here is what the automatic next-page request below uses.
            currentData = data;
            nextPageToken = currentData.NextPageToken;

            List<string> userIds = new List<string>();
            foreach (IScore score in data.Scores)
            {
                userIds.Add(score.userID);
            }

            List<IScore> scoreDataList = data.Scores.ToList();
            Social.LoadUsers(userIds.ToArray(), users =>
            {
                List<LBPlayerData> scoreData = new List<LBPlayerData>();
                bool isUserOnLineData = false;
                string playGamesId = Social.localUser.id;
                foreach (IUserProfile userProfile in users)
                {
                    IScore playerScore = scoreDataList.Find(score => score.userID == userProfile.id);
                    PlayGamesUserProfile user = (PlayGamesUserProfile) userProfile;
                    scoreData.Add(new LBPlayerData()
                    {
                        Id = user.id,
                        Name = user.userName,
                        AvatarUrl = user.AvatarURL,
                        Rank = playerScore.rank,
                        Score = playerScore.value
                    });

                    if (user.id == playGamesId)
                    {
                        isUserOnLineData = true;
                        Debug.Log("---userId: " + user.id);
                        Debug.Log("---userScore: " + playerScore.value);
                    }
                }

                MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(scoreData, isUserOnLineData, false));
                
                // One second after the first page is published, the next page is requested. The
                // timer is added to disposable, so disabling the component cancels it.
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe((l => { GetNextPageData(); })).AddTo(disposable);
            });
        }

        public void PostScoreToLeaderBoard(long score)
        {
            Debug.Log("-- Post Score To LeaderBoard : " + score);
            // On success the player's rank is reloaded, which in turn publishes
            // LBEventOnGetUserRankData.
            Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
                if (success)
                {
                    Debug.Log("ReportScore success");
                    RequestUserRankInfo();
                }
                else
                {
                    Debug.Log("ReportScore failure");
                }
            });
        }

        public void ShowLeaderBoard()
        {
            // Opens the platform's native leaderboard screen.
            Social.ShowLeaderboardUI();
        }
    }
}
