using UnityEngine;

/// <summary>
/// A plain list of levels, such as LevelController's default levels.
/// </summary>
public class LevelList : ScriptableObject {

	public Level[] m_Levels;
}
