using UnityEngine;

/// <summary>
/// Exterior wall that breaks under hits: one block per damage state, block 0 intact, and only the
/// current state's block shown.
/// </summary>
public class BreakableWall : MonoBehaviour {

	[SerializeField] private Renderer[] m_Blocks;

	private int m_State;

	/// <summary>
	/// Moves on to the next damage state and shows its block. True when this hit breaks the wall,
	/// i.e. reaches the last state.
	/// </summary>
	public bool TakeDamage() {
		if (m_State >= m_Blocks.Length - 1) {
			return false;
		}
		m_State++;
		for (int i = 0; i < m_Blocks.Length; i++) {
			m_Blocks[i].gameObject.SetActive(i == m_State);
		}
		return m_State == m_Blocks.Length - 1;
	}

	public Renderer VisibleBlock() {
		return m_Blocks[m_State];
	}
}
