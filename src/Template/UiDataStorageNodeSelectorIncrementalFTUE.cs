using DallaVo.Ui;

namespace Template
{
	/// <summary>
	/// Single-value selector; the incremental panel shows one FTUE step at a time.
	/// </summary>
	public class UiDataStorageNodeSelectorIncrementalFTUE : 
		UiDataStorageNodeSelectorEnumeration<UiDataStorageNodeSelectorIncrementalFTUE.Step>
	{
		public enum Step
		{
			None,
			Upgrade,
		}
	}
}
