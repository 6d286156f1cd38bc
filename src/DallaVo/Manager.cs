using UnityEngine;
namespace DallaVo
{
	/// <summary>
	/// Base of the scene's managers.
	/// </summary>
	public class Manager : MonoBehaviour
	{
	}
}
