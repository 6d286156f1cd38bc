/*
 * Runs the level flow for a grid-based painting game. It picks a level prefab from the bucket
 * chosen by the inspector switches, instantiates it with a paint and water colour drawn to avoid
 * recent repeats, positions the player and camera, and handles completion, failure and loading the
 * next level. Shared state ties the methods together: m_LevelIndex counts sub-levels overall, and
 * queues of recent levels and colours are passed on so choices avoid repeats. When GameManager
 * enables boss-or-bonus, a cache of five levels per game level is rebuilt by RefreshLevelsList.
 * Init comes first; LoadLevel then either swaps levels at once or runs the
 * AnimateWallsInPreviousLevel bridge transition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DallaVo.DebugManager;
using Game;

public class LevelController : MonoBehaviour {

	// Singleton facade
	private static LevelController m_Instance;
	/// <summary>
	/// Lazy lookup used by every static member. Unity's overloaded bool test also treats a
	/// destroyed instance as missing, so the scene is searched again. With no LevelController in
	/// the scene this returns null and the static getters throw.
	/// </summary>
	private static LevelController instance { get { if (!m_Instance) { m_Instance = FindObjectOfType<LevelController>(); } return m_Instance; } }

	///// A/B Test Switches /////

	public const int NUM_SUB_LEVELS = 5;

	/// <summary>
	/// SelectNewLevel tests these switches in a fixed order and the first true one wins: test
	/// bucket, large, ultra hard, boss-or-bonus, large-and-hard combo, early hard, variable
	/// curated, moving walls. If none is set, the normal bucket is used.
	/// </summary>
	[HeaderAttribute("A/B Test Switches")]
	[SerializeField] public bool m_UseBuckets;
	[SerializeField] public bool m_LargeLevels;
	[SerializeField] public bool m_UltraHard;
	[SerializeField] public bool m_LargeAndHardCombo;
	[SerializeField] public bool m_BossOrBonus;
	[SerializeField] public bool m_EarlyHardLevels;
	[SerializeField] public bool m_VariableCuratedLevels;
	[SerializeField] public bool m_Transitions;
	/// <summary>
	/// When true, GetListIndex always returns 0, and LoadLevel turns on random flipping once the
	/// requested index reaches the original levels count.
	/// </summary>
	[SerializeField] public bool m_OriginalList;
	[SerializeField] public bool m_PaintSides;
	[SerializeField] public bool m_BlockTopSkin;
	[SerializeField] public bool m_UseStars;
	[SerializeField] public bool m_InvisibleStars;
	/// <summary>
	/// Turns on the move budget: Init seeds MovesLeft from the level, and the MovesLeft setter
	/// refreshes the UI only when this is set.
	/// </summary>
	[SerializeField] public bool m_LimitedMoves;
	[SerializeField] public bool m_UseMovingWalls;
	[HeaderAttribute("Debug Level")]
	[SerializeField] public bool m_UseTestBucket;

	/// <summary>
	/// Exposed only through OverrideStartLevel and StartAtLevel; this class does not read them
	/// itself.
	/// </summary>
	[SerializeField] private bool m_OverrideStartLevel;
	[SerializeField] private int m_StartAtLevel;

	[HeaderAttribute("Buckets")]

	[SerializeField] private LevelBucket m_NormalBucket;

	[SerializeField] private LevelBucket m_LargeLevelsBucket;
	[SerializeField] private LevelBucket m_LargeHardLevelsBucket;
	[SerializeField] private LevelBucket m_BossLevelsBucket;
	[SerializeField] private LevelBucket m_LargeAndHardComboBucket;

	[SerializeField] private LevelBucket m_MovingWallsBucket;

	[SerializeField] private LevelBucket m_EarlyHardLevelsBucket;
	[SerializeField] private LevelBucket m_VariableCuratedLevelsBucket;

	[SerializeField][Space] private LevelBucket m_DebugTestBucket;

	// Level Lists
	[SerializeField] private LevelList m_DefaultLevels;

	// Global Settings
	[SerializeField][HeaderAttribute("Global Settings")] private Material m_FloorMaterial;
	[SerializeField] private Material m_WallMaterial;
	[SerializeField] private float m_FloorHeight;
	[SerializeField] private float m_WallHeight = 1;
	/// <summary>
	/// Palette indexed by m_ColorIndex; its length also caps m_ColorQueueSize in Init.
	/// </summary>
	[SerializeField] private Colors[] m_Colors;
	/// <summary>
	/// Block-top textures apply when m_LevelIndex is a multiple of this. With 15, indices 0, 15 and
	/// 30 get a texture and all others get none; 0 or less disables it.
	/// </summary>
	[SerializeField] private int m_BlockTopTextureFreq = 15;
	[SerializeField] private Texture2D[] m_BlockTopTextures;

	// OBSOLETE (see LevelList which has its own level storage)
	[SerializeField][HideInInspector] private Level[] m_OriginalLevels;
	// OBSOLETE
	[SerializeField][HideInInspector] private Level[] m_NewLevels;
	// OBSOLETE
	[SerializeField][HideInInspector] private Level[] m_BreatherLevels;

	// Prefabs
	[SerializeField][HeaderAttribute("Prefabs")] private PlayerController m_PlayerControllerPrefab;
	[SerializeField] private BreakableWall m_BreakableWallPrefab;
	[SerializeField] private PaintableTile m_PaintableTilePrefab;
	[SerializeField] private GameObject m_StarPrefab;
	[SerializeField] private GameObject m_MovingBlockPrefab;
	[SerializeField] private GameObject m_RailNodePrefab;
	[SerializeField] private GameObject m_RailPrefab;

	// Level Queues
	[SerializeField] private int m_LevelQueueSize = 5;
	/// <summary>
	/// Capped to m_Colors.Length in Init; LoadLevel dequeues the oldest colour before a new one is
	/// chosen.
	/// </summary>
	[SerializeField] private int m_ColorQueueSize = 5;
	/// <summary>
	/// Enables random horizontal and vertical flips in LoadLevel. LoadLevel can set it to true but
	/// nothing here sets it back to false.
	/// </summary>
	[SerializeField] private bool m_RandomOrder = true;
	/// <summary>
	/// The instantiated copy in the scene, not the prefab; the prefab goes into m_PreviousLevels.
	/// </summary>
	private Level m_CurrentLevel;
	/// <summary>
	/// Kept after a new level loads so the transition coroutine can animate its walls before
	/// destroying it.
	/// </summary>
	private Level m_PreviousLevel;

	/// <summary>
	/// Static flag: Init clears it and CompleteLevel sets it.
	/// </summary>
	public static bool levelComplete;

	// Game Manager
	private GameManager m_GameManager;
	private PlayerController m_PlayerController;

	#region DEBUGGING OPTIONS

	/// <summary>
	/// -1 means no override. Once a debug value is set, every later LoadLevel uses that colour,
	/// since nothing here resets it to -1.
	/// </summary>
	private int overrideNextColor = -1;

	/// <summary>
	/// Applies the palette entry to the player and water at once; needs m_PlayerController, which
	/// Init assigns.
	/// </summary>
	[DebugManager.Option("This Colour")]
	protected Colors.colorNames DebugThisColour {
		set {
			m_PlayerController.ChangeColor(m_Colors[(int)value].PaintColor);
			CameraController.ColorWater(m_Colors[(int)value].WaterColor);
		}
	}

	/// <summary>
	/// Only stored here; LoadLevel applies it after its normal colour choice.
	/// </summary>
	[DebugManager.Option("NextColor")]
	protected Colors.colorNames DebugNextColour {
		set {
			overrideNextColor = (int)value;
		}
	}

	#endregion
	/// <summary>
	/// scoped.. since we need to iterate these out of sequence
	/// </summary>
	private Queue<Level> m_PreviousLevels;
	/// <summary>
	/// Palette indices used recently; ChooseColour keeps drawing until it gets one not in this
	/// queue.
	/// </summary>
	private Queue<int> m_PreviousColors;
	/// <summary>
	/// Five levels for the current game level, built only on the boss-or-bonus path and read by
	/// LoadLevel at m_LevelIndex % NUM_SUB_LEVELS.
	/// </summary>
	private List<Level> m_CachedLevels;
	/// <summary>
	/// Index into m_Colors used by the next Level.Init; set by ChooseColour or the debug override.
	/// </summary>
	private int m_ColorIndex = 0;
	/// <summary>
	/// Overall sub-level counter. On the boss-or-bonus path it equals GameManager.Level * 5 plus
	/// the slot; otherwise LoadLevel sets it to the index it was given. The debug scene path sets
	/// it to -1.
	/// </summary>
	private int m_LevelIndex = 0;

	/// <summary>
	/// Slot inside the current group of five: 12 gives 2. The debug value -1 gives -1, because C# %
	/// keeps the sign.
	/// </summary>
	public int LevelIndex {
		get { return m_LevelIndex % NUM_SUB_LEVELS; }
	}

	/// <summary>
	/// Next entry of m_BlockTopTextures, wrapped by ChooseColour.
	/// </summary>
	private int m_WallSkinIndex = 0;

	public static bool UseStars { get { return instance.m_UseStars; } }
	public static bool InvisibleStars { get { return instance.m_InvisibleStars; } }
	public bool OverrideStartLevel {
		get { return m_OverrideStartLevel; }
	}

	public int StartAtLevel {
		get { return m_StartAtLevel; }
	}

	/// <summary>
	/// Returns a random level from LevelController's default level resource
	/// </summary>
	/// <returns>A Level</returns>
	static public Level GetDefaultLevel() {
		// Logs and returns null when the default list is missing or empty, so callers must handle
		// null.
		if (instance.m_DefaultLevels == null || instance.m_DefaultLevels.m_Levels == null || instance.m_DefaultLevels.m_Levels.Length == 0) {
			Debug.LogError("*** Couldn't select a level conventionally, and also couldn't select from LevelController's default list ***");
			return null;
		}
		return instance.m_DefaultLevels.m_Levels.Random();
	}

	#region Flags
	/// <summary>
	/// Counts how often the swipe-up hint has been shown during transitions since Start; the hint
	/// stops after five.
	/// </summary>
	private int m_ShowFTUETransition;
	/// <summary>
	/// Set by LoadLevel from its whiteBG argument and passed to each Level.Init.
	/// </summary>
	private bool m_WhiteBackground;
	#endregion

	#region getters
	public static Material FloorMaterial { get { return instance.m_FloorMaterial; } }
	public static Material WallMaterial { get { return instance.m_WallMaterial; } }
	public static float FloorHeight { get { return instance.m_FloorHeight; } }
	public static float WallHeight { get { return instance.m_WallHeight; } }

	/// <summary>
	/// These obsolete arrays are still read for their Length in GetListIndex and LoadLevel, so they
	/// must not be null.
	/// </summary>
	public Level[] OriginalLevels { get { return m_OriginalLevels; } }
	public Level[] NewLevels { get { return m_NewLevels; } }
	public Level[] BreatherLevels { get { return m_BreatherLevels; } }

	public static BreakableWall BreakableWallPrefab { get { return instance.m_BreakableWallPrefab; } }
	public static PaintableTile PaintableTilePrefab { get { return instance.m_PaintableTilePrefab; } }
	public static GameObject StarPrefab { get { return instance.m_StarPrefab; } }

	public static GameObject MovingBlockPrefab { get { return instance.m_MovingBlockPrefab; } }
	public static GameObject RailNodePrefab { get { return instance.m_RailNodePrefab; } }
	public static GameObject RailPrefab { get { return instance.m_RailPrefab; } }

	public static Level CurrentLevel { get { return instance.m_CurrentLevel; } }
	public PlayerController Player { get { return instance.m_PlayerController; } }

	/// <summary>
	/// Init resets this to 0 only when moves are not limited.
	/// </summary>
	public static int MoveCount { get; set; }

	private int m_MovesLeft;
	/// <summary>
	/// The setter clamps at zero, so assigning -3 stores 0.
	/// </summary>
	public static int MovesLeft {
		get { return instance.m_MovesLeft; }
		set {
			instance.m_MovesLeft = Mathf.Max(0, value);
			if (instance.m_LimitedMoves) {
				UIController.UpdateMovesDisplay(instance.m_MovesLeft);
			}
		}
	}

	/// <summary>
	/// No-op without a current level. Otherwise it adds the level's BonusMoves, closes the
	/// out-of-moves popup and lets the player move again.
	/// </summary>
	public static void AddMovesAndResume() {
		if (!CurrentLevel) return;
		MovesLeft += CurrentLevel.BonusMoves;
		UIController.HideOutOfMovesPopup();
		instance.Player.SetReady(true);
	}
	#endregion

	/// <summary>
	/// If SetGameManager has not run before Start, Init runs in debug mode: it uses or loads a
	/// scene level and positions the player.
	/// </summary>
	private void Start() {
		m_ShowFTUETransition = 0;
		if (m_GameManager == null) {
			Debug.LogError("No Game Manager");
			Init(null, true, false, false);
		}
	}

	public void SetGameManager(GameManager gameManager) {
		m_GameManager = gameManager;
	}

	/// <summary>
	/// Prefab the current instance was created from, set on every LoadLevel.
	/// </summary>
	Level levelResource;

	/// <summary>
	/// A non-null gameManager replaces the stored one and supplies the active skin. faceon picks
	/// FaceOn or FaceOff, and breakableWalls is passed through to the player.
	/// </summary>
	public void Init(GameManager gameManager, bool positionPlayer = true, bool faceon = false, bool breakableWalls = false) {
		SkinData activeSkin = null;

		levelComplete = false;

		if (gameManager != null) {
			m_GameManager = gameManager;
			activeSkin = gameManager.SkinUnlockController.GetActiveSkin();
		}

		// Prevent Queue Overflow
		m_LevelQueueSize = Mathf.Min(m_LevelQueueSize, NUM_SUB_LEVELS);
		// The level queue is capped at NUM_SUB_LEVELS and the colour queue at the palette size, so
		// Queue capacity stays within what ChooseColour and the buckets can use.
		m_ColorQueueSize = Mathf.Min(m_ColorQueueSize, m_Colors.Length);

		// Reuses a player already in the scene and creates one from the prefab only if there is
		// none.
		m_PlayerController = FindObjectOfType<PlayerController>();
		if (!m_PlayerController) {
			m_PlayerController = Instantiate(m_PlayerControllerPrefab);
		}

		// If there is no manager we are debugging use the scene level
		if (m_GameManager == null) {
			// Debug path. A Level placed in the scene is initialised in place with a fresh colour,
			// with no flips; otherwise LoadLevel picks one, turning -1 into index 0.
			m_LevelIndex = -1;
			m_CurrentLevel = FindObjectOfType<Level>();
			if (!m_CurrentLevel) {
				LoadLevel();
			}
			else {
				InitiateQueues(0);
				ChooseColour();
				m_CurrentLevel.Init(this, m_Colors[m_ColorIndex].PaintColor, m_Colors[m_ColorIndex].WaterColor, hFlip: false, vFlip: false, whiteBG: m_WhiteBackground);
			}
		}

		// Needs m_CurrentLevel to be set already, either by the debug path above or by an earlier
		// LoadLevel.
		if (positionPlayer) {
			m_PlayerController.SetPosition(m_CurrentLevel, m_CurrentLevel.StartPos);
			m_PlayerController.Init(m_CurrentLevel, m_Colors[m_ColorIndex].PaintColor, activeSkin, breakableWalls);
			if (faceon) {
				m_PlayerController.FaceOn();
			}
			else {
				m_PlayerController.FaceOff();
			}
			CameraController.ColorWater(m_CurrentLevel.WaterColor);
			CameraController.Focus(m_CurrentLevel, 0);
			UIController.ShowCrossPromo(CameraController.CameraTF.GetComponent<Camera>(), m_PlayerController.transform.position, positionPlayer);
		}

		if (m_LimitedMoves) {
			// A MinMoves of 9999 is replaced by 50 moves; any other value is used as is, for
			// example 12 gives 12 moves.
			MovesLeft = ((CurrentLevel.MinMoves == 9999) ? 50 : CurrentLevel.MinMoves);
			UIController.ShowMovesDisplay(CurrentLevel.PaintColor, MovesLeft);
		}
		else {
			MoveCount = 0;
		}
	}

	/// <summary>
	/// Creates the queues only once. The level cache is built only on the first call with
	/// boss-or-bonus enabled; after that IncrementLevel refreshes it.
	/// </summary>
	private void InitiateQueues(int levelindex) {
		if (m_PreviousLevels == null)
			m_PreviousLevels = new Queue<Level>(m_LevelQueueSize);

		if (m_PreviousColors == null)
			m_PreviousColors = new Queue<int>(m_ColorQueueSize);

		if (m_GameManager != null && GameManager.BossOrBonusEnabled && m_CachedLevels == null) {
			m_CachedLevels = new List<Level>(NUM_SUB_LEVELS);
			RefreshLevelsList(levelindex);
		}
	}
	/// <summary>
	/// Resets levels in the cached level list and updates the level index
	/// Should be used when using the PreviousLevel functionality
	/// </summary>
	/// <param name="levelIndex">Level index metagame</param>
	public void RefreshLevelsList(int levelIndex) {
		// Sets m_LevelIndex to each slot in turn so the bucket sees the right index for it, then
		// rewinds. For levelIndex 3 the picks use indices 15 to 19 and m_LevelIndex ends at 15.
		// m_PreviousLevels is not changed during the fill, so all five picks are checked against
		// the same history.
		m_LevelIndex = levelIndex * NUM_SUB_LEVELS;
		m_CachedLevels.Clear();

		int listIndex = GetListIndex(levelIndex);
		for (int i = 0; i < NUM_SUB_LEVELS; i++) {
			m_CachedLevels.Add(SelectNewLevel(listIndex));
			m_LevelIndex++;
		}
		m_LevelIndex = levelIndex * NUM_SUB_LEVELS;
	}
	/// <summary>
	/// returns the list index based on if we require to load from original list
	/// </summary>
	/// <param name="levelIndex"></param>
	/// <returns></returns>
	private int GetListIndex(int levelIndex) {
		// Returns 0 for the original list, 1 once past it, and beyond both lists 2 on multiples of
		// five and otherwise 0 or 1 at random. With 10 originals and 20 new levels: 5 gives 0, 12
		// gives 1, 30 gives 2, and 31 gives 0 or 1.
		int listIndex = 0;
		if (!m_OriginalList) {
			if (levelIndex >= m_OriginalLevels.Length) {
				listIndex = 1;
			}
			if (levelIndex - m_OriginalLevels.Length >= m_NewLevels.Length) {
				//Every 5 levels load from previous list
				//So we can have some repeats
				if (levelIndex % NUM_SUB_LEVELS == 0) {
					listIndex = 2;
				}
				else {
					listIndex = Random.Range(0, 2);
				}
			}
		}
		return listIndex;
	}

	/// <summary>
	/// Rewinds to the first sub-level of the manager's current level and returns the player to its
	/// start tile; needs m_GameManager.
	/// </summary>
	public void ResetCurrentLevelProgress() {
		m_LevelIndex = m_GameManager.Level * NUM_SUB_LEVELS;
		if (m_CurrentLevel) {
			m_PlayerController.SetPosition(m_CurrentLevel, m_CurrentLevel.StartPos);
		}
		UIController.TurnPipsOff(false);
	}

	/// <summary>
	/// On the boss-or-bonus path, crossing a multiple of five advances the game level, refills the
	/// cache and picks one colour that the next five sub-levels share. For example 14 becomes 15,
	/// Level goes from 2 to 3, and the cache holds 15 to 19. The other branch only bumps
	/// GameManager.Level and needs a manager.
	/// </summary>
	public void IncrementLevel() {
		/**
		 * Increment Game's level when we haven't reach NUM_SUB_LEVELS
		 */
		if (m_GameManager != null && GameManager.BossOrBonusEnabled) {
			m_LevelIndex++;
			//ALWAYS UPDATE THE LEVEL INCREMENT FROM LEVEL INDEX
			//THIS MAKES SURE WE ARE IN THE SAME PLACE IF THE PLAYER QUITS
			if (m_LevelIndex % NUM_SUB_LEVELS == 0) {
				m_GameManager.Level++;
				//Refresh cache list to prepare new levels
				RefreshLevelsList(m_GameManager.Level);
				ChooseColour();
			}
		}
		else {
			m_GameManager.Level++;
		}
	}

	/// <summary>
	/// reloadLevel reuses the given prefab with no flips and no new colour. levelIndex is used only
	/// when the cache is not in use.
	/// </summary>
	public void LoadLevel(int levelIndex = -1, bool whiteBG = false, bool breakableWalls = false, Level reloadLevel = null) {
		UIController.ResetStars();

		//set param for swipe up FTUE during bounce back to new maze transition
		m_WhiteBackground = whiteBG;

		//Init non Nulls necessary to keep track of current and previous level.
		InitiateQueues(levelIndex);

		// The queues are trimmed before enqueueing so they never grow past their capped sizes.
		if (m_PreviousLevels.Count >= m_LevelQueueSize) {
			m_PreviousLevels.Dequeue();
		}

		if (m_PreviousColors.Count >= m_ColorQueueSize) {
			m_PreviousColors.Dequeue();
		}

		SkinData activeSkin = m_GameManager != null ? m_GameManager.SkinUnlockController.GetActiveSkin() : null;


		// Remembered before m_CurrentLevel is replaced, so the old instance can be destroyed or
		// animated below.
		if (m_CurrentLevel) {
			m_PreviousLevel = m_CurrentLevel;
		}

		//If we pass our current list of levels
		//em_LevelIndex is only modified when you don't override the level to play
		if (m_OriginalList) {
			if (levelIndex >= m_OriginalLevels.Length) {
				m_RandomOrder = true;
			}
		}
		else {
			if (levelIndex - m_OriginalLevels.Length >= m_NewLevels.Length) {
				m_RandomOrder = true;
			}
		}

		Level level = null;
		bool flipWidth = false;
		bool flipHeight = false;

		if (reloadLevel != null) {
			level = reloadLevel;
		}
		else {
			//if m_LevelIndex was -1 I would select the wrong level.
			//This has happened in the past and reverted to originals
			if (levelIndex == -1)
				levelIndex++;

			// If we are using GameManager, we already have what level we want in the queue
			if (m_GameManager != null && GameManager.BossOrBonusEnabled) {
				// On the cached path no colour is chosen here; the colour from Init or the last
				// group change is kept. m_CachedLevels must exist, which InitiateQueues ensures.
				level = m_CachedLevels[m_LevelIndex % NUM_SUB_LEVELS];
			}
			else {
				// This should only happen when we are choosing levels ourselves
				m_LevelIndex = levelIndex;
				level = SelectNewLevel(GetListIndex(levelIndex));
				ChooseColour();
			}

			// Each axis flips on its own with a one-in-two chance from Random.Range(0, 2).
			if (m_RandomOrder) {
				// Decide if the level should be flipped
				if (Random.Range(0, 2) == 0) {
					flipWidth = true;
				}
				if (Random.Range(0, 2) == 0) {
					flipHeight = true;
				}
			}
		}


		// Applied after ChooseColour so the debug colour wins, although the queue still records
		// the random pick.
		if (overrideNextColor > -1) {
			m_ColorIndex = overrideNextColor;
		}

		levelResource = level;
		m_PreviousLevels.Enqueue(level);

		// Init the new level
		m_CurrentLevel = Instantiate(level);
		// Make sure the prefab is the same name as the original, we'd use this to decide on star positions
		m_CurrentLevel.gameObject.name = level.name;
		// The level gets its palette colours and flips here; the immediate-swap branch below reads
		// PaintColor back from the level.
		m_CurrentLevel.Init(this, m_Colors[m_ColorIndex].PaintColor, m_Colors[m_ColorIndex].WaterColor, flipWidth, flipHeight, whiteBG: m_WhiteBackground);

		// There is no previous level on the first load, so only the level number is shown.
		if (m_PreviousLevel) {
			if (m_Transitions) {
				// Move Level
				var newLevelPos = m_PlayerController.transform.position;
				// The new level is placed 32 units further along z. Its x is set so the start
				// column lines up with the player. With 9 columns and start x 4 the offset is 4.5
				// - 4 - 0.5 = 0; with 10 columns and start x 2 it is 2.5.
				newLevelPos.y = 0.0f;
				newLevelPos.z = 32.0f;
				newLevelPos.x += m_CurrentLevel.Cols * 0.5f - m_CurrentLevel.StartPos.x - 0.5f;
				m_CurrentLevel.transform.position = newLevelPos;

				StartCoroutine(AnimateWallsInPreviousLevel());
			}
			else {
				Destroy(m_PreviousLevel.gameObject);
				m_PlayerController.SetPosition(m_CurrentLevel, m_CurrentLevel.StartPos);
				m_PlayerController.Init(m_CurrentLevel, m_CurrentLevel.PaintColor, activeSkin, breakableWalls);
				CameraController.ColorWater(m_CurrentLevel.WaterColor);
				CameraController.Focus(m_CurrentLevel, 0);
				// The UI shows a one-based number, so m_LevelIndex 0 shows as 1.
				UIController.SetLevel(m_LevelIndex+1);
				// That cohort gets the cross-promo in StopGame instead.
				if (Game.GameManager.PlayerCohort != Game.GameManager.MixPanelCohort.InterstitialOnLevelComplete) {
					UIController.ShowCrossPromo(CameraController.CameraTF.GetComponent<Camera>(), m_PlayerController.transform.position);
				}
			}
		}
		else {
			UIController.SetLevel(m_LevelIndex + 1);
		}
	}
	/// <summary>
	/// Calculates the new level given its current metagame progress
	/// </summary>
	/// <param name="list">List to load, 0 original, 1 - > next</param>
	/// <returns>The level to load</returns>

	private Level SelectNewLevel(int list) {
		// Each bucket gets the current m_LevelIndex and the recent-level queue to choose from. The
		// list argument does not affect the choice.
		Level levelReturned = null;

		if (m_UseTestBucket) {
			levelReturned = m_DebugTestBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_LargeLevels) {
			levelReturned = m_LargeLevelsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_UltraHard) {
			levelReturned = m_LargeHardLevelsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_BossOrBonus) {
			levelReturned = m_BossLevelsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_LargeAndHardCombo) {
			levelReturned = m_LargeAndHardComboBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_EarlyHardLevels) {
			levelReturned = m_EarlyHardLevelsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_VariableCuratedLevels) {
			levelReturned = m_VariableCuratedLevelsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else if (m_UseMovingWalls) {
			levelReturned = m_MovingWallsBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}
		else {
			levelReturned = m_NormalBucket.GetLevel(m_LevelIndex, m_PreviousLevels);
		}

		return levelReturned;
	}

	/// <summary>
	/// The popup depends on the lowercased instance name, which LoadLevel copied from the prefab.
	/// "boss" shows the boss popup only for the BossLevels cohort. For other cohorts, "boss",
	/// "large" or "long" show the bonus popup.
	/// </summary>
	public void SetReady() {
		if (m_PlayerController != null) {
			m_PlayerController.SetReady(true);
			string name = m_CurrentLevel.name.ToLower();
			Game.GameManager.MixPanelCohort cohort = Game.GameManager.PlayerCohort;
			if (cohort == Game.GameManager.MixPanelCohort.BossLevels && name.Contains("boss")) {
				UIController.ShowBossLevelPopup();
			}
			else if (name.Contains("boss") || name.Contains("large") || name.Contains("long")) {
				UIController.ShowBonusLevelPopup();
			}
		}
	}

	static public void SetReadyGlobal() {
		instance.SetReady();
	}

	/// <summary>
	/// Target is the world position of the new start tile. Given the x offset set in LoadLevel,
	/// target.x always equals the player's x. The routine repaints blocking walls, builds a bridge,
	/// lowers walls, waits for a tap, slides the player and camera over, moves everything back to
	/// the origin, then raises walls, sinks the bridge and destroys it.
	/// </summary>
	IEnumerator AnimateWallsInPreviousLevel() {
		var target = m_CurrentLevel.transform.position + new Vector3(((m_CurrentLevel.Cols - 1) * -0.5f) + m_CurrentLevel.StartPos.x, 0, ((m_CurrentLevel.Rows - 1) * -0.5f) + m_CurrentLevel.StartPos.y);

		// Walls ahead of the player in its exact column in the old level, plus the first exterior
		// wall there. That wall may be null, which the loop skips.
		var walls = m_PreviousLevel.IntWallTiles.Where(w => w.position.x == m_PlayerController.transform.position.x && w.position.z > m_PlayerController.transform.position.z).ToList();
		walls.Add(m_PreviousLevel.ExtWallTiles.Where(w => w.position.x == m_PlayerController.transform.position.x && w.position.z > m_PlayerController.transform.position.z).FirstOrDefault());
		List<Renderer> wallP = new List<Renderer>();

		for (int i = 0; i < walls.Count; i++) {
			if (!walls[i])
				continue;
			// Breakable walls have no renderer of their own, so their visible block is tinted
			// instead.
			var r = walls[i].GetComponent<Renderer>();
			if (!r) {
				var bw = walls[i].GetComponent<BreakableWall>();
				if (bw) {
					r = bw.VisibleBlock();
				}
			}
			if (r) {
				// Reading r.material after assigning it gives this renderer its own instance, so
				// the colour changes do not touch the floor material asset.
				r.material = m_FloorMaterial;
				r.material.color = Color.white;
				wallP.Add(r);
			}
		}

		// Walls behind the start tile in the same column of the new level, so the bridge can run
		// into it.
		walls = m_CurrentLevel.IntWallTiles.Where(w => w.position.x == target.x && w.position.z < target.z).ToList();
		walls.Add(m_CurrentLevel.ExtWallTiles.Where(w => w.position.x == target.x && w.position.z < target.z).FirstOrDefault());
		List<Renderer> wallC = new List<Renderer>();

		for (int i = 0; i < walls.Count; i++) {
			if (!walls[i])
				continue;
			var r = walls[i].GetComponent<Renderer>();
			if (!r) {
				var bw = walls[i].GetComponent<BreakableWall>();
				if (bw) {
					r = bw.VisibleBlock();
				}
			}
			if (r) {
				r.material = m_FloorMaterial;
				r.material.color = Color.white;
				wallC.Add(r);
			}
		}

		var bridgeParent = new GameObject("Bridge").transform;
		bridgeParent.position = m_CurrentLevel.transform.position;

		List<Transform> wallB = new List<Transform>();
		List<Transform> floorB = new List<Transform>();

		// Covers the 32-unit gap less half of each level's rows and a margin. With 10 and 8 rows:
		// ceil(32 - 9 - 2) = 21 segments.
		int bridgeLength = (int)Mathf.Ceil(32 - ((m_PreviousLevel.Rows + m_CurrentLevel.Rows) * 0.5f) - 2);
		for (int i = 0; i < bridgeLength; i++) {
			var n = GameObject.CreatePrimitive(PrimitiveType.Cube);
			n.transform.SetParent(bridgeParent);
			n.GetComponent<Renderer>().material = m_WallMaterial;
			// Side walls sit at x ± 1, two units below wall height, and rise in the next loop.
			// Each floor cube blends from the old paint colour toward the new one.
			n.transform.position = new Vector3(target.x - 1, m_WallHeight - 2, (m_PreviousLevel.Rows * 0.5f) + i + 1.5f);
			wallB.Add(n.transform);

			n = GameObject.CreatePrimitive(PrimitiveType.Cube);
			n.transform.SetParent(bridgeParent);
			n.GetComponent<Renderer>().material = m_WallMaterial;
			n.transform.position = new Vector3(target.x + 1, m_WallHeight - 2, (m_PreviousLevel.Rows * 0.5f) + i + 1.5f);
			wallB.Add(n.transform);

			float lerp = (float)i / bridgeLength;

			n = GameObject.CreatePrimitive(PrimitiveType.Cube);
			n.transform.SetParent(bridgeParent);
			n.GetComponent<Renderer>().material = m_FloorMaterial;
			n.GetComponent<Renderer>().material.color = Color.Lerp(m_PreviousLevel.PaintColor, m_CurrentLevel.PaintColor, lerp);
			n.transform.position = new Vector3(target.x, m_FloorHeight, (m_PreviousLevel.Rows * 0.5f) + i + 1.5f);
			floorB.Add(n.transform);
		}

		// lower current walls
		float t = 0;
		// A rate of 2 makes this phase last about half a second. The bridge walls lerp from their
		// current position, so they ease in rather than move at a steady speed.
		while (t < 1) {
			t += Time.deltaTime * 2;

			for (int i = 0; i < wallP.Count; i++) {
				wallP[i].material.color = Color.Lerp(Color.white, m_PreviousLevel.PaintColor, t);
				wallP[i].transform.position = Vector3.Lerp(new Vector3(wallP[i].transform.position.x, m_WallHeight, wallP[i].transform.position.z), new Vector3(wallP[i].transform.position.x, m_FloorHeight, wallP[i].transform.position.z), t);
			}

			for (int i = 0; i < wallC.Count; i++) {
				wallC[i].material.color = Color.Lerp(Color.white, m_FloorMaterial.color, t);
				wallC[i].transform.position = Vector3.Lerp(new Vector3(wallC[i].transform.position.x, m_WallHeight, wallC[i].transform.position.z), new Vector3(wallC[i].transform.position.x, m_FloorHeight, wallC[i].transform.position.z), t);
			}

			for (int i = 0; i < wallB.Count; i++) {
				wallB[i].position = Vector3.Lerp(wallB[i].position, new Vector3(wallB[i].position.x, m_WallHeight, wallB[i].position.z), t);
			}

			yield return null;
		}

		// The hint appears for the first five transitions; the wait after it ends on the first
		// left click or touch.
		if (m_ShowFTUETransition < 5) {
			m_ShowFTUETransition++;
			UIController.ShowFTUE("loc_game_swipe_up");
		}

		// wait until input
		yield return new WaitUntil(() => Input.GetMouseButtonDown(0));

		UIController.HideFTUE();

		CameraController.Focus(m_CurrentLevel, 0.75f);
		t = 0;
		var start = m_PlayerController.transform.position;
		var end = target + Vector3.up;
		var camStart = CameraController.PivotTF.position;
		var camEnd = m_CurrentLevel.transform.position;

		// At a rate of 0.75 this takes about 1.33 seconds. The player ends one unit above the
		// start tile and the camera pivot at the new level's origin.
		while (t < 1) {
			t += Time.deltaTime * 0.75f;
			m_PlayerController.transform.position = Vector3.Lerp(start, end, t);
			CameraController.PivotTF.position = Vector3.Lerp(camStart, camEnd, t);
			m_PlayerController.ChangeColor(Color.Lerp(m_PreviousLevel.PaintColor, m_CurrentLevel.PaintColor, t));
			CameraController.ColorWater(Color.Lerp(m_PreviousLevel.WaterColor, m_CurrentLevel.WaterColor, t));
			yield return null;
		}

		UIController.SetLevel(m_LevelIndex + 1);

		// The new level and the bridge shift back to the origin, and the player is re-placed on
		// the grid before the old level is destroyed.
		m_CurrentLevel.transform.position = Vector3.zero;
		bridgeParent.position = Vector3.zero;
		m_PlayerController.Init(m_CurrentLevel, m_Colors[m_ColorIndex].PaintColor);
		m_PlayerController.SetPosition(m_CurrentLevel, m_CurrentLevel.StartPos);
		Color prevColor = m_PreviousLevel.PaintColor;
		Destroy(m_PreviousLevel.gameObject);
		CameraController.PivotTF.position = Vector3.zero;
		if (Game.GameManager.PlayerCohort != Game.GameManager.MixPanelCohort.InterstitialOnLevelComplete) {
			UIController.ShowCrossPromo(CameraController.CameraTF.GetComponent<Camera>(), m_PlayerController.transform.position);
		}

		// The loop lasts about ten seconds at 0.1, but the wall lerps use t * 15 and clamp, so the
		// walls finish in about 0.67 seconds while the bridge sinks to y -2.
		t = 0;
		while (t < 1) {
			t += Time.deltaTime * 0.1f;

			for (int i = 0; i < wallC.Count; i++) {
				if (wallC == null || wallC[i] == null)
					continue;
				wallC[i].material.color = Color.Lerp(m_FloorMaterial.color, Color.white, t * 15f);
				wallC[i].transform.position = Vector3.Lerp(new Vector3(wallC[i].transform.position.x, m_FloorHeight, wallC[i].transform.position.z), new Vector3(wallC[i].transform.position.x, m_WallHeight, wallC[i].transform.position.z), t * 15f);
			}

			for (int i = 0; i < wallB.Count; i++) {
				wallB[i].position = Vector3.Lerp(wallB[i].position, new Vector3(wallB[i].position.x, -2f, wallB[i].position.z), t);
			}

			for (int i = 0; i < floorB.Count; i++) {
				floorB[i].position = Vector3.Lerp(floorB[i].position, new Vector3(floorB[i].position.x, -2f, floorB[i].position.z), t);
			}
			yield return null;
		}
		Destroy(bridgeParent.gameObject);
	}

	/// <summary>
	/// The draw loop ends only when a palette index is found outside the recent-colour queue. The
	/// texture is set on the wall material itself, so every renderer using it changes. With
	/// frequency 15 and 3 textures: index 0 uses texture 0, 15 uses texture 1, 30 uses texture 2
	/// and 45 uses texture 0 again.
	/// </summary>
	private void ChooseColour() {
		int next = -1;
		while (next < 0 || m_PreviousColors.Contains(next)) {
			next = Random.Range(0, m_Colors.Length);
		}

		//Save Random Color In Queue
		m_PreviousColors.Enqueue(next);
		m_ColorIndex = next;

		if (m_BlockTopSkin && m_BlockTopTextureFreq > 0 && m_LevelIndex % m_BlockTopTextureFreq == 0) {
			m_WallMaterial.mainTexture = m_BlockTopTextures[m_WallSkinIndex];
			//circular increment within the range
			m_WallSkinIndex = (int)Mathf.Repeat(m_WallSkinIndex + 1, m_BlockTopTextures.Length);
		}
		else {
			// no texture
			m_WallMaterial.mainTexture = null;
		}
	}

	#region Level Progress

	/// <summary>
	/// The banner's last argument is true when over-paint is within the level's allowance. Invoke
	/// calls by method name, so renaming StopGame or LoadNext would break these calls silently.
	/// </summary>
	public void CompleteLevel(Vector2Int coords) {
		levelComplete = true;
		m_PlayerController.EndMoving(coords);
		UIController.ShowCompleteBanner(m_LevelIndex+1, m_CurrentLevel.PaintColor, m_CurrentLevel.OverPaint <= m_CurrentLevel.OverPaintAllowance);
		Player.Bounce();
		if (m_GameManager)
			Invoke("StopGame", 2.5f);
		else
			Invoke("LoadNext", 1f);
	}

	/// <summary>
	/// Does nothing without a manager.
	/// </summary>
	public void FailLevel() {
		if (m_GameManager) {
			m_GameManager.StopGame(Template.TemplateGameManager.StopGameReason.Failed, $"Failed {m_CurrentLevel.gameObject.name}");
		}
	}

	/// <summary>
	/// Paints tiles in row-major order: with 4 columns, i = 6 gives x 2 and y 1.
	/// </summary>
	[ContextMenu("Cheat Level")]
	public void CheatLevel() {
		for (int i = 0; i < m_CurrentLevel.Cols * m_CurrentLevel.Rows; i++) {
			int x = i % m_CurrentLevel.Cols;
			int y = (i - x) / m_CurrentLevel.Cols;
			m_CurrentLevel.PaintTile(new Vector2Int(x, y), m_CurrentLevel.PaintColor, true);
		}

		m_PlayerController.EndMoving(m_PlayerController.Coords);
		Player.Bounce();

		if (m_GameManager)
			Invoke("StopGame", 2.5f);
		else
			Invoke("LoadNext", 1f);
	}

	/// <summary>
	/// The over-paint analytic is always sent. The game is then stopped here only when the player
	/// is not in the interstitial cohort and no skin unlocks at the next level.
	/// </summary>
	private void StopGame() {
		SkinData skinUnlocked = m_GameManager.SkinUnlockController.GetNewUnlockedSkinAtLevel(m_GameManager.Level + 1);
		m_GameManager.ReportOverpaintAnalytic(m_CurrentLevel.gameObject.name, m_CurrentLevel.OverPaint);
		//Everyone would spam if we are in that cohort.
		if (GameManager.PlayerCohort == Game.GameManager.MixPanelCohort.InterstitialOnLevelComplete) {
			UIController.ShowCrossPromo(CameraController.CameraTF.GetComponent<Camera>(), m_PlayerController.transform.position);
		}
		else if (skinUnlocked != null) {
			UIController.ShowUnlockedSkin(m_CurrentLevel.PaintColor);
			//skin is unlocked somewhere else after player accepts reward
		}
		else {
			m_GameManager.StopGame(Template.TemplateGameManager.StopGameReason.LevelComplete, $"{m_CurrentLevel.gameObject.name} Complete");
		}
	}

	/// <summary>
	/// -1 becomes index 0 inside LoadLevel.
	/// </summary>
	private void LoadNext() {
		LoadLevel(-1);
	}

	#endregion

	public void ToggleFace() {
		m_PlayerController.ToggleFace();
	}

	public void ApplySkin(SkinData activeSkin) {
		m_PlayerController.ApplySkin(activeSkin);
	}
}
