/*
 * Holds the skin list, which skin is active and which skins are unlocked. Setup must run first: it
 * stores the game manager, localises each skin's name and picks the active skin from the id saved
 * in PlayerPrefs. Unlock checks compare a skin's unlock level with the game manager's current
 * level, and ApplySkin saves the new id and hands the skin to the level controller.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using DallaVo.Localisation;
using Template;

[System.Serializable]
public class SkinData
{
	[SerializeField] string skinId;
	public string SkinId => skinId;

	[SerializeField] int unlocklevel;
	public int UnlockLevel => unlocklevel;

	[SerializeField] bool rolling = true;
	public bool Rolling => rolling;

	[SerializeField] Sprite preview;
	public Sprite Preview => preview;

	[SerializeField] GameObject ballPrefab;
	public GameObject Prefab => ballPrefab;

	public string Name { get; set; }
}

public class SkinUnlockController : MonoBehaviour
{
	public const string DefaultSkinId = "skin_paintball";
	const string ActiveSkinKey = "active_skin";

	[SerializeField, HideInInspector] SkinData[] skins;

	GameManager gameManager;

	string ActiveSkinId
	{
		// Falls back to the default id when nothing is saved; the setter writes to disk at once
		// with Save.
		get { return PlayerPrefs.GetString(ActiveSkinKey, DefaultSkinId); }
		set
		{
			PlayerPrefs.SetString(ActiveSkinKey, value);
			PlayerPrefs.Save();
		}
	}

	SkinData activeSkin;

	

	public void Setup(GameManager gameManager)
	{
		this.gameManager = gameManager;

		string id = ActiveSkinId;

		ILocalisationConverter localisationConverter = ((GameTemplateInitialiser)gameManager.Initialiser).UiManager.LocalisationConverter;

		foreach (SkinData skin in skins)
		{
			skin.Name = localisationConverter.ConvertLocalisationText("loc_game_" + skin.SkinId);
			// If the saved id matches no skin, activeSkin stays null.
			if (skin.SkinId == id)
				activeSkin = skin;
		}
	}

	/// <summary>
	/// A skin is unlocked once the level reaches its unlock level, so unlock level 3 counts as
	/// unlocked at levels 3 and up.
	/// </summary>
	public bool GetIsSkinUnlocked(int index) => skins[index].UnlockLevel <= gameManager.Level;

	public bool GetIsSkinUnlocked(SkinData skinData) => skinData.UnlockLevel <= gameManager.Level;

	public SkinData GetActiveSkin()
	{
		return activeSkin;
	}

	public int GetActiveSkinIndex()
	{
		for (int i = 0; i < skins.Length; i++)
			if (skins[i] == activeSkin)
				return i;
		// Returns -1 when the active skin is not in the array, such as before Setup or when no
		// saved id matched.
		return -1;
	}

	public SkinData GetSkinByIndex(int index)
	{
		return skins[index];
	}

	public void ApplySkin(SkinData skin)
	{
		activeSkin = skin;
		ActiveSkinId = skin.SkinId;
		gameManager.LevelController.ApplySkin(skin);
	}


	public List<SkinData> GetAllSkins()
	{
		// A new list each call, so changes to it leave the array alone.
		return new List<SkinData>(skins);
	}

	public List<SkinData> GetAvailableSkins()
	{
		List<SkinData> availableSkins = new List<SkinData>();

		foreach (SkinData skinData in skins)
		{
			if (skinData.UnlockLevel <= gameManager.Level)
				availableSkins.Add(skinData);
		}

		return availableSkins;
	}

	public SkinData GetNewUnlockedSkinAtLevel(int level)
	{
		foreach (SkinData data in skins)
		{
			// Returns the first skin whose unlock level equals the given level, or null when no
			// skin unlocks there.
			if (data.UnlockLevel == level)
				return data;
		}
		return null;
	}
}
