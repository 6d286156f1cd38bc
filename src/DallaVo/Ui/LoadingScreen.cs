using DallaVo.NotificationManagement;
using UnityEngine;
namespace DallaVo.Ui
{
	/// <summary>
	/// Covers the screen while the game sets up; listeners hear when it starts, is fully shown and
	/// is fully hidden.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
			NotificationManager.Send(new NotificationLoadingScreenStart(this));
			NotificationManager.Send(new NotificationOnLoadingScreenFullyVisible(this));
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			NotificationManager.Send(new NotificationOnLoadingScreenFullyHidden(this));
		}
	}
}
