using DallaVo.DataManagement;
using DallaVo.Localisation;
namespace DallaVo.Ui
{
	public class UiManager
	{
		/// <summary>
		/// Converts the UI's localisation keys with the given sheet.
		/// </summary>
		public UiManager(LocalisationDataStorageNode sheet)
		{
			LocalisationConverter = sheet;
		}

		public ILocalisationConverter LocalisationConverter { get; }
	}
}
