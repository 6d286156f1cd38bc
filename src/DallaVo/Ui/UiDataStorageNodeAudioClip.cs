/*
 * Holds one serialized set of audio clip properties as a node.
 */
using DallaVo.AudioManagement;
using UnityEngine;
namespace DallaVo.Ui
{
	public class UiDataStorageNodeAudioClip : UiDataStorageNode
	{
		[SerializeField]
		public AudioClipProperties audioClipProperties;
	}
}
