/*
 * Plain data shapes for a save snapshot: resource counts and fixed-length arrays of JSON strings
 * for pets, heroes and quests, plus small classes matching those JSON entries and a wrapper
 * holding one data string. GameDataRestore is an empty MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDataRestore : MonoBehaviour
{
}

public class SaveData
{
    public int gold;
    public int stamina;
    public int headstoneMaterial;
    public int dogBoneMaterial;
    public int hotdogMaterial;
    public int fireTailMaterial;
    public int iceStoneMaterial;

    public string[] arrJsonPetData = new string[6];
    public string[] arrJsonHeroData = new string[6];
    public string[] arrJsonQuestData = new string[8];
}

public class JsonPetData
{
    public int level;
    public bool unlocked;
}

public class JsonHeroData
{
    public bool unlocked;
    public int[] levelSkill;
}

public class SentJsonData
{
    public string data;
}

public class JsonMainQuestData
{
    public EMainQuest eMainQuest;
    public int currentTargetIndex;
    public int currentProgresss;
}
