/*
 * Fetches a localized string by key from the generated resource table.
 */
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System.Linq.Expressions;

namespace Syrovio.Tuner4TRONIC.Resources
{
    public class LanguageHandler
    {
		public static string GetValue(string resourceKey)
		{
			string resourceValue;
            
			if (Properties.Resources.ResourceManager != null)
			{
				// A null Culture makes the lookup use the current UI culture; an unknown key gives
				// null.
				resourceValue = Properties.Resources.ResourceManager.GetString(resourceKey, Properties.Resources.Culture);
			}
			else
			{
				resourceValue = Properties.Resources.ResourceManager.GetString(resourceKey);
			}

			return resourceValue;
		}
	}
}
