/*
 * A serializable class that declares no fields or members.
 */
using System;
namespace DallaVo.Ui
{
	[Serializable]
	public class FloatValue
	{
	}
}
