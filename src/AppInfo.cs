using System.Windows.Forms;

public static class AppInfo {
	public static string asl {
		get {
			return Application.ProductName + " " + Application.ProductVersion;
		}
	}
}
