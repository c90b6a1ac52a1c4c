using System.IO;

/// <summary>
/// Reads a file under the streaming assets folder by its full path.
/// </summary>
public static class StreamingAssetsExtensions
{
	public static string GetTextFromStreamingAssets(this string path)
	{
		return File.ReadAllText(path);
	}

	public static byte[] GetBytesFromStreamingAssets(this string path)
	{
		return File.ReadAllBytes(path);
	}
}
