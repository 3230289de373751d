/// <summary>
/// The extension form of GlobalSecurity.StringEnc, used to encode the cloud save's keys.
/// </summary>
public static class GlobalSecurityExtensions {

	public static string StringEnc(this string s) {
		return GlobalSecurity.StringEnc(s);
	}
}
