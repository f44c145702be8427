/*
 * Keeps saved player progress in a ScriptableObject and writes it as an encrypted JSON file.
 * LoadFromJSONorDefault must run first. It reads the file if one exists, otherwise it clones a
 * template asset, and in both cases it stores the result as the static instance that Instance
 * returns. SaveDatas copies level, experience, money, chapter, boss-travel count, owned items and
 * weapons from the live game objects into the fields, then writes the file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using UniRx;

[CreateAssetMenu (fileName = "DataStore", menuName = "Data/DataStore", order = 0)]
public class DataStore : ScriptableObject
{
	static DataStore _instance;

	// SETTINGS
	public int level;
	public int exp;
	public int money;
	public int chapterNum;
	public int travelTime;
	public BoolValue handFocusValue;
	public ItemIdAndNum[] itemIdNumArray;

    /// <summary>
    /// Part of the file name, so a different value reads and writes a different file.
    /// </summary>
    static string version = "_3";

	public static DataStore Instance
	{
		get
		{
			if (!_instance)
			{
				// Falls back to any loaded DataStore object; the result is null if none is loaded.
				_instance = Resources.FindObjectsOfTypeAll<DataStore>().FirstOrDefault();
			}

			return _instance;
		}
	}

    public void SaveDatas(LevelModel levelModel, PlayerControl player)
    {
        level = player.cfgCtrl.playerLevel.Value;
        exp = player.cfgCtrl.playerExp.Value;
        money = player.playerMoney.Value;
        chapterNum = levelModel.chapterNum.Value;
        travelTime = levelModel.travelBossCount.Value;
        var items = new List<ItemIdAndNum>();
        items.AddRange(player.playerItem.itemCountDic.Select(x => new ItemIdAndNum(x.Value)));
        // Weapons go into the same array as the items, as id and count pairs, with the weapon's
        // num value as the count.
        for (int i = 0; i < player.weaponManager.weaponList.Count; i++)
        {
            var weapon = player.weaponManager.weaponList[i];
            ItemIdAndNum item = new ItemIdAndNum();
            item.id = weapon.cfg.id;
            item.num = weapon.num.Value;
            items.Add(item);
        }
        this.itemIdNumArray = items.ToArray();
        Debug.Log("DataStore SaveDatas chapter " + chapterNum + " travel " + travelTime + " level " + level + " exp " + exp + " money " + money);
        SaveToJSON();
    }

	public static void LoadFromJSONorDefault(DataStore template)
	{
		var path = Utility.SavedDataPath("DataStore" + version);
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

	static void InitializeFromDefault(DataStore settings)
	{
		_instance = Instantiate(settings);
		_instance.hideFlags = HideFlags.HideAndDontSave;
	}

	static void LoadFromJSON(string path)
	{
		Debug.Log("LoadFromJSON " + path);
		if (_instance)
		{
			// Destroys the previous copy before replacing it, so it does not linger alongside the
			// new one.
			DestroyImmediate(_instance);
		}

		_instance = CreateInstance<DataStore>();
		var json = File.ReadAllText(path);
		// Loading runs the same call used when saving, so a round trip depends on this call
		// reversing itself.
		json = EncryptorDecryptor.EncryptDecrypt(json);
		// Fields absent from the JSON keep the defaults that CreateInstance gave them.
		JsonUtility.FromJsonOverwrite(json, _instance);
		// HideAndDontSave keeps the object out of scene saving and out of scene unloads.
		_instance.hideFlags = HideFlags.HideAndDontSave;
	}

	public void SaveToJSON()
	{
		var path = Utility.SavedDataPath("DataStore" + version);

        Debug.LogFormat("Saving DataStore to {0}", path);

		var json = JsonUtility.ToJson(this);
		json = EncryptorDecryptor.EncryptDecrypt(json);
		var fi = new FileInfo(path);
		// Creates the save folder if needed; Directory.Create does nothing when the folder already
		// exists.
		fi.Directory.Create();
		File.WriteAllText(path, json);
	}
}
