/*
 * Exercises PrerequisiteForm's registry checks under HKEY_LOCAL_MACHINE, so it needs rights to
 * write that hive. The keys are removed before and after, so each test starts with none.
 */
using Microsoft.Win32;
using Xunit;

public class RegistryTests {
	private const string KeyPath = "SOFTWARE\\Wow6432Node\\OnMediaMatrix\\DSMatrix";

	internal static void DeleteKeys() {
		// Deletes the whole parent tree; false means no error when it is already absent.
		Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Wow6432Node\\OnMediaMatrix", false);
	}

	[Fact]
	public void RegistryLookUpsReadTheEncoderKeys() {
		RegistryTests.DeleteKeys();
		try {
			Assert.True(PrerequisiteForm.IsNotInstalled());
			Assert.False(PrerequisiteForm.HasRegistryKey());
			Assert.Null(PrerequisiteForm.GetInstalledPath());
			Registry.LocalMachine.CreateSubKey(RegistryTests.KeyPath).SetValue("EX_ENCODER", "true");
			// With "true" the key counts as present but not as installed; only "True" counts as
			// installed.
			Assert.True(PrerequisiteForm.IsNotInstalled());
			Assert.True(PrerequisiteForm.HasRegistryKey());
			Registry.LocalMachine.CreateSubKey(RegistryTests.KeyPath).SetValue("EX_ENCODER", "True");
			Assert.False(PrerequisiteForm.IsNotInstalled());
			Assert.Null(PrerequisiteForm.GetInstalledPath());
			// The install path comes from a nested DSMatrix subkey's Path value, not from the key
			// holding EX_ENCODER.
			Registry.LocalMachine.CreateSubKey(RegistryTests.KeyPath + "\\DSMatrix").SetValue("Path", "/opt/vms/");
			Assert.Equal("/opt/vms/", PrerequisiteForm.GetInstalledPath());
		} finally {
			RegistryTests.DeleteKeys();
		}
	}
}
