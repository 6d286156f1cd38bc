using System.Globalization;
namespace DallaVo.Localisation
{
	public static class Locale
	{
		/// <summary>
		/// Two-letter code of the current culture's language, e.g. "en".
		/// </summary>
		public static string Language
		{
			get
			{
				return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			}
		}
	}
}
