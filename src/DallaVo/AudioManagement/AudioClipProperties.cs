using System;
namespace DallaVo.AudioManagement
{
	/// <summary>
	/// A clip's playback settings, serialized as one block.
	/// </summary>
	[Serializable]
	public class AudioClipProperties
	{
	}
}
