/*
 * Keeps separate press-down and press-up subscriber lists that the virtual OnPressed methods raise
 * and the clear methods empty.
 */
using System;
namespace DallaVo.Ui
{
	public class UiDataStorageNodeAntiButton : UiDataStorageNode
	{
		public event Action pressedDownAction;

		public event Action pressedUpAction;

		public void ClearPressedDownActionList()
		{
			pressedDownAction = null;
		}

		public void ClearPressedUpActionList()
		{
			pressedUpAction = null;
		}

		public void ClearAllActions()
		{
			ClearPressedDownActionList();
			ClearPressedUpActionList();
		}

		public virtual void OnPressedDown()
		{
			// Reading into a local first means the null check and the call see the same delegate.
			Action action = pressedDownAction;
			if (action != null)
			{
				action();
			}
		}

		public virtual void OnPressedUp()
		{
			Action action = pressedUpAction;
			if (action != null)
			{
				action();
			}
		}
	}
}
