/*
 * Loads, holds and saves the spin wheel state in a binary file under
 * Application.persistentDataPath. LoadData should run before anything else: until then spinData is
 * a new SpinData without InitData, so its reward list is null and it has 0 refreshes. Every
 * mutating method writes the whole object back to disk at once.
 */
using System.Collections.Generic;
using System.IO;
using SytaRel;
using SoltaVex.Inventory;
using UnityEngine;
using GameEvents;

public class SpinDataManager
{
    private const string SPIN_FILE_PATH = "/spinData.dat";
    private SpinData spinData = new SpinData();

    public void LoadData()
    {
        string path = Application.persistentDataPath + SPIN_FILE_PATH;
        // An existing file is deserialized as it is; otherwise defaults are built with InitData
        // and written out, so the file exists on the next load.
        if (File.Exists(path))
        {
            {
                var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                using FileStream fileStream = File.Open(path, FileMode.Open); //Load data from disk
                spinData = (SpinData)binaryFormatter.Deserialize(fileStream);
                fileStream.Close();
            }
        }
        else
        {
            var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            FileStream fileStream = File.Create(path); //Save data to disk
            spinData = new SpinData();
            spinData.InitData();
            binaryFormatter.Serialize(fileStream, spinData);
            fileStream.Close();
        }
    }

    public void SaveData()
    {
        string path = Application.persistentDataPath + SPIN_FILE_PATH;
        var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        // File.Create truncates any existing file, so each save fully replaces the previous state.
        FileStream fileStream = File.Create(path); //Save data to disk

        binaryFormatter.Serialize(fileStream, spinData);
        fileStream.Close();
    }

    public List<SpinWheel.Model.SelectedSpinReward> GetSelectedSpinReward()
    {
        return spinData.SelectedSpinRewards;
    }

    public void SaveSelectedSpinReward(List<SpinWheel.Model.SelectedSpinReward> selectedSpinRewards)
    {
        spinData.SelectedSpinRewards = selectedSpinRewards;
        SaveData();
    }

    public int GetAvailableRefresh()
    {
        return spinData.AvailableRefresh;
    }

    public bool IsAvailableConsumeRefresh(int consume = 1)
    {
        // True when at least the requested number of refreshes remain; for example, 1 left allows
        // a consume of 1 but not 2.
        return (spinData.AvailableRefresh >= consume);
    }

    public void ModifyAvailableRefesh(int value)
    {
        spinData.ModifyAvailableRefresh(value);
        this.SaveData();
    }

    
}
