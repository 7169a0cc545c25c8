/*
 * Joins the assembly's product name and version, space-separated, for window titles.
 */
using System.Windows.Forms;

public static class AppInfo {
	public static string NameAndVersion {
		get {
			return Application.ProductName + " " + Application.ProductVersion;
		}
	}
}
