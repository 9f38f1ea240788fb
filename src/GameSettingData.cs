/*
 * Serializable player settings whose constructor turns sound, music, vibration and English on,
 * sets the language to "ENG" and marks the game as not rated.
 */
using UnityEngine;
using LeaderBoardSystem;
using System;


[Serializable]
public class GameSettingData
{
    public bool soundOn;
    public bool musicOn;
    public bool vibrateOn;
    public bool engOn;
    public string currentLanguage;

    public bool gameRated;

    public GameSettingData()
    {
        soundOn = true;
        musicOn = true;
        vibrateOn = true;
        engOn = true;
        currentLanguage = "ENG";

        gameRated = false;
    }
}
