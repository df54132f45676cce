/*
 * Maps file names to full paths under Resources subfolders beside this assembly, returning the
 * path only if the file exists.
 */
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace Syrovio.Tuner4TRONIC.Resources
{
    public class ResourceHandler
	{
		public static string GetCommonImagePath(string imageName)
		{
			string uriPath = Path.Combine(
				Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Resources\Images\Common"), imageName);

			return File.Exists(uriPath) ? uriPath : null;
		}

		public static string GetMediaFile(string fileName)
		{
			string fullPath = Assembly.GetExecutingAssembly().Location;

			fullPath = Path.GetDirectoryName(fullPath);
			fullPath = Path.Combine(fullPath, @"Resources\Sounds");

			// A null name returns null here instead of reaching Path.Combine, which would throw.
			if (fileName != null)
			{
				fileName = Path.Combine(fullPath, fileName);
				if (File.Exists(fileName))
				{
					return fileName;
				}
			}

			return null;
		}

		public static string GetIconPath(string imageName)
		{
			string uriPath = Path.Combine(
				Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Resources\Icons"), imageName);

			if (File.Exists(uriPath))
			{
				return uriPath;
			}
			else
			{
				// Unlike the other lookups, a missing icon yields this text, not null, so callers
				// get a non-null string that is no path.
				return "Image not found";
			}
		} 
	}
}
