using System.Linq;

public static class FileUtils
{
	static readonly char[] invalidChars = "/\\:*?\"<>|".ToCharArray();

	/// <summary>
	/// Replaces each character that a file name may not hold on any platform with an underscore,
	/// e.g. "a/b?" gives "a_b_".
	/// </summary>
	public static string GetSafeFileName(string text)
	{
		return new string(text.Select(c => char.IsControl(c) || invalidChars.Contains(c) ? '_' : c).ToArray());
	}
}
