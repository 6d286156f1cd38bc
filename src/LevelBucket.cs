using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The levels of one A/B test group, played in order, then at random.
/// </summary>
public class LevelBucket : ScriptableObject {

	public Level[] m_Levels;

	/// <summary>
	/// The level at levelIndex while the index is inside the list. Past its end, a random level not
	/// among previousLevels, or any level when all of them are recent. An empty bucket falls back to
	/// LevelController's default list.
	/// </summary>
	public Level GetLevel(int levelIndex, IEnumerable<Level> previousLevels) {
		if (m_Levels == null || m_Levels.Length == 0) {
			return LevelController.GetDefaultLevel();
		}
		if (levelIndex < m_Levels.Length) {
			return m_Levels[levelIndex];
		}
		Level[] notRecent = m_Levels.Where(l => !previousLevels.Contains(l)).ToArray();
		return notRecent.Length > 0 ? notRecent.Random() : m_Levels.Random();
	}
}
