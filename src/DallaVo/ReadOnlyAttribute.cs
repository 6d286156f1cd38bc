using UnityEngine;
namespace DallaVo
{
	/// <summary>
	/// Shows a serialized field in the Inspector without letting it be edited.
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
