/*
 * Keeps a login record and first-run values in a ScriptableObject and stores them as an encrypted
 * JSON file, loaded and saved the same way as DataStore. CheckDayPass compares the calendar day of
 * a given time string with the last stored login day. On a later day it stores that day, counts
 * one more login day and saves at once. SaveInitData records a starting gold amount and a
 * weapon-frame count, then saves.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System;

[CreateAssetMenu (fileName = "DataStoreLogin", menuName = "Data/DataStoreLogin", order = 0)]
public class DataStoreLogin : ScriptableObject
{
	static DataStoreLogin _instance;

	// SETTINGS
	public int loginDayCount;
	public string lastLoginDayStr = "2018-07-26";
	public int initGold;
	public int weaponFrameNum = 2;

    static string version = "_0";

    public bool CheckDayPass(string dateTime) {
        var currTime = DateTime.Parse(dateTime);
        var day = ResetTimeToStartOfDay(currTime);
        var lastDay = DateTime.Parse(lastLoginDayStr);
        Debug.Log("saved day"+ lastLoginDayStr);
        Debug.Log("start day " + day);
        // Only a strictly later day counts, so further calls on the same day return false, and so
        // does an earlier day.
        if(day > lastDay)
        {
            // Stores the midnight value as a string, which the next call parses back into lastDay.
            lastLoginDayStr = day.ToString();
            loginDayCount ++;
            SaveToJSON();
            return true;
        }
        return false;
    }

    public void SaveInitData(int gold, int wNum)
    {
        initGold = gold;
        weaponFrameNum = wNum;
        SaveToJSON();
    }

    public static DateTime ResetTimeToStartOfDay(DateTime dateTime)
    {
        // Drops the time of day, e.g. 15:40 becomes 00:00 on the same date.
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, 0);
    }

	public static DataStoreLogin Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = Resources.FindObjectsOfTypeAll<DataStoreLogin>().FirstOrDefault();
			}

			return _instance;
		}
	}

	public static void LoadFromJSONorDefault(DataStoreLogin template)
	{
		var path = Utility.SavedDataPath("DataStoreLogin" + version);
		// Without a file, the template clone supplies every value, including the stored login day.
		if (File.Exists(path))
		{
			LoadFromJSON(path);
		}
		else
		{
			Debug.Log("LoadDefault , file not exist" + path);
			InitializeFromDefault(template);
		}
	}

	static void InitializeFromDefault(DataStoreLogin settings)
	{
		_instance = Instantiate(settings);
		_instance.hideFlags = HideFlags.HideAndDontSave;
	}

	static void LoadFromJSON(string path)
	{
		Debug.Log("LoadFromJSON " + path);
		if (_instance)
		{
			DestroyImmediate(_instance);
		}

		_instance = CreateInstance<DataStoreLogin>();
		var json = File.ReadAllText(path);
		json = EncryptorDecryptor.EncryptDecrypt(json);
		JsonUtility.FromJsonOverwrite(json, _instance);
		_instance.hideFlags = HideFlags.HideAndDontSave;
	}

	public void SaveToJSON()
	{
		var path = Utility.SavedDataPath("DataStoreLogin" + version);

        Debug.LogFormat("Saving DataStoreLogin to {0}", path);

		var json = JsonUtility.ToJson(this);
		json = EncryptorDecryptor.EncryptDecrypt(json);
		var fi = new FileInfo(path);
		fi.Directory.Create();
		File.WriteAllText(path, json);
	}
}
