using UnityEngine;
using System.Text;
using System.Collections.Generic;
/// <summary>
/// Binary file reader.
/// </summary>

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader (byte[] bytes) { mBuffer = bytes; }

	/// <summary>
	/// Creates a ByteReader for the contents of the specified text asset.
	/// </summary>

	public ByteReader (TextAsset asset) { mBuffer = asset.bytes; }

	/// <summary>
	/// Whether the buffer is readable.
	/// </summary>

	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

	/// <summary>
	/// Return a string representing the bytes.
	/// </summary>

	static string ReadLine (byte[] buffer, int start, int count) { return System.Text.Encoding.UTF8.GetString(buffer, start, count); }

	/// <summary>
	/// Read a single line from the serialized data.
	/// </summary>

	public string ReadLine ()
	{
		int max = mBuffer.Length;

		// Skip empty characters
		while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

		int end = mOffset;

		if (end < max)
		{
			for (; ; )
			{
				if (end < max)
				{
					int ch = mBuffer[end++];
					if (ch != '\n' && ch != '\r') continue;
				}
				else ++end;

				// end sits one past the newline, so the count excludes it. At the buffer end,
				// ++end keeps the last byte. For example, "ab\n" and "ab" both give "ab".
				string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
				mOffset = end;
				return line;
			}
		}
		// Returns null when only control bytes remain.
		mOffset = max;
		return null;
	}

	/// <summary>
	/// Read the serialized data line by line and split each line using '=' as the separator.
	/// </summary>

	public Dictionary<string, string> ReadDictionary ()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		char[] sep = { '=' };

		while (canRead)
		{
			string line = ReadLine();
			if (line == null) break;
			if (line.StartsWith("//")) continue;

			// The line is split at the first '=' only, so values may contain '='. A line with an
			// empty key or empty value gives one part and is skipped.
			string[] split = line.Split(sep, 2, System.StringSplitOptions.RemoveEmptyEntries);
			
			if (split.Length == 2)
			{
				string key = split[0].Trim();
				// A literal backslash-n in a value becomes a real newline.
				string val = split[1].Trim().Replace("\\n", "\n");
				// A repeated key overwrites the earlier one.
				dict[key] = val;
			}
		}
		return dict;
	}
}
