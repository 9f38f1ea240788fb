/*
 * Persistent root object that owns the game data manager, daily quest manager and background
 * manager, and exposes itself through a lazily created static Instance.
 */
using RenmeRia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInit : MonoBehaviour
{
    private const string GAME_INIT_PATH = "Prefabs/GameInitialization";

    static GameInit instance;

    [SerializeField]
    private BinaryDataManager gameDataManager;

    [SerializeField]
    private DailyQuestManager dailyQuestManager;

    [SerializeField]
    Gameplay.BackgroundManager backgroundManager;

    public BinaryDataManager GameDataManager { get { return gameDataManager; } }
    public DailyQuestManager DailyQuestManager { get => dailyQuestManager; }
    public static GameInit Instance
    {

        get {
            // On first access with no instance, the prefab is loaded from Resources and
            // instantiated; its Awake already sets instance, and GetComponent then assigns that
            // same component.
            if (instance == null)
            {
                var prefabGameInit = Resources.Load<GameObject>(GAME_INIT_PATH);

                GameObject gameInitGO = Instantiate(prefabGameInit);

                instance = gameInitGO.GetComponent<GameInit>();
            }
            return instance;
        }
        private set { instance = value; }
    }

    public Gameplay.BackgroundManager BackgroundManager { get => backgroundManager; }

    private void Awake()
    {
        instance = this;

        // Keeps this object and its managers alive across scene loads, so Instance stays valid
        // after scene changes.
        DontDestroyOnLoad(gameObject);

        ApplicationConfig();
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("GameInit SADASDASDASDAS assssssssssssssssssssss");
        // Warms up the Android leaderboard singleton once this object's first frame starts.
        Common.Utilities.Singleton<Publish.AndroidGGLeaderboardManager>.Instance.WarmUp();
    }

   void ApplicationConfig()
    {
        Application.targetFrameRate = 60;
    }

  
}
