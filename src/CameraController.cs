using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour {

	// Singleton facade
	private static CameraController m_Instance;
	/// <summary>
	/// Looked up in the scene on first use. The static members depend on this.
	/// </summary>
	private static CameraController instance { get { if (!m_Instance) { m_Instance = FindObjectOfType<CameraController>(); } return m_Instance; } }

	/// <summary>
	/// Camera height for each tile across the maze, border included, so the widest side fits a
	/// portrait screen.
	/// </summary>
	private const float HEIGHT_PER_TILE = 1.6f;

	[SerializeField] private Transform m_Camera;
	[SerializeField] private Transform m_Pivot;
	[SerializeField] private Renderer m_Water;

	public static Transform CameraTF { get { return instance.m_Camera; } }
	/// <summary>
	/// The pivot the camera hangs from.
	/// </summary>
	public static Transform PivotTF { get { return instance.m_Pivot; } }

	public static void ColorWater(Color color) {
		instance.m_Water.material.color = color;
	}

	/// <summary>
	/// Frames the level: the pivot moves onto the level and the camera rises or drops to fit its
	/// size, at once for 0 seconds, otherwise over that time.
	/// </summary>
	public static void Focus(Level level, float seconds) {
		instance.StopAllCoroutines();
		Vector3 pivotEnd = level.transform.position;
		Vector3 cameraEnd = instance.m_Camera.localPosition;
		cameraEnd.y = (Mathf.Max(level.Cols, level.Rows) + 2) * HEIGHT_PER_TILE;
		if (seconds <= 0) {
			instance.m_Pivot.position = pivotEnd;
			instance.m_Camera.localPosition = cameraEnd;
		}
		else {
			instance.StartCoroutine(instance.MoveTo(pivotEnd, cameraEnd, seconds));
		}
	}

	IEnumerator MoveTo(Vector3 pivotEnd, Vector3 cameraEnd, float seconds) {
		Vector3 pivotStart = m_Pivot.position;
		Vector3 cameraStart = m_Camera.localPosition;
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime / seconds;
			m_Pivot.position = Vector3.Lerp(pivotStart, pivotEnd, t);
			m_Camera.localPosition = Vector3.Lerp(cameraStart, cameraEnd, t);
			yield return null;
		}
	}
}
