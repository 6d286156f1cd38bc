namespace DallaVo.Localisation
{
	public interface ILocalisationConverter
	{
		/// <summary>
		/// The text of key in the current language; a key with no text comes back unchanged.
		/// </summary>
		string ConvertLocalisationText(string key);
	}
}
