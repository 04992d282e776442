/*
 * Builds where speech clips live, under Assets/Resources/speech with one folder per language and
 * file names made from the voice and text, and estimates how long text takes to speak from its
 * character count.
 */
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;

public static class TTSUtil
{
	static List<string> simpleVoices = new List<string>()
	{
		"Ella", "Josh", "Harry",
	};

	static string baseSpeechPath = Path.Combine("Assets", "Resources", "speech");

	public static Process SayGenerated(string text, string voice, int rate = 175)
	{
		return null;
	}

	public static float EstimateLength(string text)
	{
		const float charactersPerSecond = 5;
		const float experimentalConstant = 1;
		const float padding = 0.2f;

		// Float division, so 10 characters give 10 / 5 * 1 + 0.2 = 2.2 seconds, and empty text
		// still gives 0.2.
		return (text.Length / charactersPerSecond) * experimentalConstant + padding;
	}

	public static string GetFilePath(string text, string voice, string language = "en")
	{
		var dir = GetLanguageDirectory(language);
		var filename = GetFilename(text, voice);
		return Path.Combine(dir, filename);
	}

	public static string GetFilename(string text, string voice)
	{
		return voice + "-" + FileUtils.GetSafeFileName(text);
	}

	public static string GetLanguageDirectory(string language = "en")
	{
		return Path.Combine(baseSpeechPath, language);
	}
}
