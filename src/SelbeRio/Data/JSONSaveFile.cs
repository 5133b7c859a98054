/*
 * Keeps one JSON object per file. The constructor creates the folder, then either writes an empty
 * object at once or parses the existing file. The indexer changes only the object in memory, and
 * nothing reaches disk until flush rewrites the whole file.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;

namespace SelbeRio.Data
{
	/// <summary>
	/// A JSON object kept in a file: in Application.persistentDataPath when usePersistentDataPath, else in folder under My Documents.
	/// </summary>
	public class JSONSaveFile
	{
		public JSONClass curSaveFile;
		public bool newSaveFile;
		private string path;

		public JSONSaveFile(string folder, string fileName, bool usePersistentDataPath)
		{
			string dir = usePersistentDataPath ? Application.persistentDataPath : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), folder);
			Directory.CreateDirectory(dir);
			path = Path.Combine(dir, fileName);
			// True only when the file was absent at construction.
			newSaveFile = !File.Exists(path);
			if (newSaveFile)
			{
				curSaveFile = new JSONClass();
				flush();
			}
			else
			{
				curSaveFile = (JSONClass)JSONNode.Parse(File.ReadAllText(path));
			}
		}

		public JSONNode this[string key]
		{
			get { return curSaveFile[key]; }
			set { curSaveFile[key] = value; }
		}

		public void flush()
		{
			File.WriteAllText(path, curSaveFile.ToString());
		}
	}
}
