// Stands in for NGUI's ByteReader (reads the lines and "key = value" pairs of a text asset) and RealTime (the unscaled clock).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
	byte[] mBuffer;
	int mOffset;

	public ByteReader(TextAsset asset)
	{
		mBuffer = asset != null ? asset.bytes : null;
		if (mBuffer != null && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
		SkipNewLines();
	}

	public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }

	void SkipNewLines() { while (canRead && (mBuffer[mOffset] == '\n' || mBuffer[mOffset] == '\r')) mOffset++; }

	// Returns the next non-empty line without its line break, or null at the end.
	public string ReadLine()
	{
		if (!canRead) return null;
		int start = mOffset;
		while (mOffset < mBuffer.Length && mBuffer[mOffset] != '\n' && mBuffer[mOffset] != '\r') mOffset++;
		string line = Encoding.UTF8.GetString(mBuffer, start, mOffset - start);
		SkipNewLines();
		return line;
	}

	// Lines "key = value"; lines without '=' and "//" comments are skipped, "\n" in a value becomes a line break.
	public Dictionary<string, string> ReadDictionary()
	{
		var dict = new Dictionary<string, string>();
		while (canRead)
		{
			string line = ReadLine();
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
