using UnityEngine;


/// <summary>
/// Animation Event: disables this game object
/// </summary>
public class AnimEventDisable : MonoBehaviour
{

	/// <summary>
	/// Called by name from an animation event, so renaming it breaks the event binding.
	/// </summary>
	public void Disable()
	{
		this.gameObject.SetActive(false);
	}
}
