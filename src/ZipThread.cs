/*
 * Extracts an in-memory zip archive under RootPath, creating directories and overwriting existing
 * files. Progress is updated after each entry. The end flag is set in finally, so a caller polling
 * isEnd from another thread sees completion even when extraction fails and the error is only
 * logged. Dispose releases the stream.
 */
using System.IO;
using System.IO.Compression;

public class ZipThread : System.IDisposable
{
	MemoryStream Stream;
	string RootPath;

	/// <summary>
	/// volatile lets another thread polling isEnd see the write made on the extracting thread.
	/// </summary>
	volatile bool _isEnd;
	public bool isEnd { get { return _isEnd; } }

	public float Progress { get; private set; }

	public ZipThread(MemoryStream stream, string rootPath)
	{
		Stream = stream;
		RootPath = rootPath;
	}

	public void unZip()
	{
		try
		{
			// Rewinds first, since the stream may have been left at its end after it was filled.
			Stream.Position = 0;
			// leaveOpen is true, so the stream is released only by Dispose.
			using (ZipArchive archive = new ZipArchive(Stream, ZipArchiveMode.Read, true))
			{
				for (int i = 0; i < archive.Entries.Count; i++)
				{
					ZipArchiveEntry entry = archive.Entries[i];
					string path = Path.Combine(RootPath, entry.FullName);
					// Entries whose name ends in "/" are directories and only create that folder.
					if (entry.FullName.EndsWith("/"))
					{
						Directory.CreateDirectory(path);
					}
					else
					{
						// The parent folder is created first because ExtractToFile does not create
						// directories.
						Directory.CreateDirectory(Path.GetDirectoryName(path));
						entry.ExtractToFile(path, true);
					}
					// With 4 entries, Progress reads 0.5 after the second and 1 after the last.
					Progress = (float)(i + 1) / archive.Entries.Count;
				}
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError(e.Message);
		}
		finally
		{
			_isEnd = true;
		}
	}

	public void Dispose()
	{
		if (Stream != null)
			Stream.Dispose();
		Stream = null;
	}
}
