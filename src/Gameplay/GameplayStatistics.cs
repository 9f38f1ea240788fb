/*
 * Counts the enemies killed in the current game through the EnemyController.enemyKilled event. On
 * destroy it merges that count into the persistent statistics and the daily quests. The player
 * score manager is fetched one second after Awake through Invoke. The distance and high-score
 * properties read and write the shared game-data statistics directly, while the kill count stays
 * local until it is saved.
 */
using UnityEngine;
using ScriptableObjectData;

namespace Gameplay
{
	//Track all gameplay statistics
	public class GameplayStatistics : MonoBehaviour
	{
        [SerializeField]
        private int enemyKilledAGame;

		private PlayerScoreManager playerScoreManager;

		private void Awake ()
		{
			EnemyController.enemyKilled += EnemyKilledCallback;
			Invoke("CachePlayerComponent",1);
		}

		private void CachePlayerComponent()
		{
			playerScoreManager = ComponentCacher.Instance.PlayerScoreManager;
		}

		/// <summary>
		/// The kill handler is removed everywhere; totals are saved only in a built player, never in
		/// the editor; playerScoreManager must be cached by now or the last call fails.
		/// </summary>
		private void OnDestroy ()
		{
			EnemyController.enemyKilled -= EnemyKilledCallback;
			//Statistics only count in game
			if (!Application.isEditor)
			{
				EnemyKilledStatistics();
				playerScoreManager.PlayerScoreStatistics();
			}
		}

		private void EnemyKilledCallback ()
		{
			enemyKilledAGame++;
		}

		private void EnemyKilledStatistics ()
		{
            // In try-character games the kills are neither saved nor reset.
            if (ScriptableObjectData.GameplayConstructor.GameMode == GameMode.TRYCHARACTER)
                return;
			GameInit.Instance.GameDataManager.GameStatistics.TotalEnemyKilled += enemyKilledAGame;
			// Keeps the best single-game count. Example: with 12 stored, a 15-kill game stores 15,
			// while a 9-kill game leaves 12.
			if (enemyKilledAGame > GameInit.Instance.GameDataManager.GameStatistics.EnemyKilledAGame)
				GameInit.Instance.GameDataManager.GameStatistics.EnemyKilledAGame = enemyKilledAGame;
            // Each quest report is wrapped on its own, so if one throws, the other still runs and
            // the counter is still reset.
            try
            {
                GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.KILLAGAME, enemyKilledAGame);
            }
            catch
            { }

            try
            {
                GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.KILLADAY, enemyKilledAGame);
            }
            catch { }

            // Resetting means a second call cannot add the same kills again.
            enemyKilledAGame = 0;
		}

	    public int EnemyKilledAGame
	    {
	        get { return enemyKilledAGame; }
            set { enemyKilledAGame = value; }
	    }

        public int DistanceRunAGame
	    {
            get { return GameInit.Instance.GameDataManager.GameStatistics.DistanceRunAGame; }
            set { GameInit.Instance.GameDataManager.GameStatistics.DistanceRunAGame = value; }
	    }

        public int TotalDistanceRun
        {
            get { return GameInit.Instance.GameDataManager.GameStatistics.TotalDistanceRun; }
            set { GameInit.Instance.GameDataManager.GameStatistics.TotalDistanceRun = value; }
        }

        public int HighScore
        {
            get { return GameInit.Instance.GameDataManager.GameStatistics.HighScore; }
            set { GameInit.Instance.GameDataManager.GameStatistics.HighScore = value; }
        }

        public void SendDistanceRun()
        {
            // Relies on playerScoreManager, which stays null until one second after Awake.
            AnalyticsManager.SendEvent("Thanh tich", "Gameover", "Distance", playerScoreManager.DistanceRun);
        }
	}
}
