namespace DallaVo.NotificationManagement
{
	/// <summary>
	/// Base of everything sent through the NotificationManager.
	/// </summary>
	public abstract class BaseNotification
	{
	}
}
