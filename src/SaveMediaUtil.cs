/*
 * Builds save paths under an UploadMedia folder placed relative to the game's data folder, with
 * customizer images and movie files in separate subfolders. A millisecond timestamp is appended to
 * each file name, and any missing parent directory is created before the path is returned.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveMediaUtil
{
	public static string BaseSavePath
	{
		get
		{
			string path = Application.dataPath;
			// Platforms not listed add nothing, so the folder lands inside the data folder itself;
			// the OS X player climbs two levels.
			if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				path += "/../../";
			}
			else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				path += "/../";
			}
			else if (Application.platform == RuntimePlatform.OSXEditor)
			{
				path += "/../";
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				path += "/../";
			}
			
			return path + "/UploadMedia/";
		}
	}
	
	public static string CustomizerRootPath
	{
		get { return BaseSavePath + "MakeMySonic/"; }
	}
	
	public static string MovieMakerRootPath
	{
		get { return BaseSavePath + "MovieMaker/"; }
	}
	
	public static string GetCustomizerFilePath(string sonicName, string extension = ".png")
	{
		return GeneralMakeUniquePath(CustomizerRootPath + AddExtension(sonicName, extension));
	}
	
	public static string GetMovieMakerFilePath(string levelName, string extension = ".avi")
	{
		return GeneralMakeUniquePath(MovieMakerRootPath + AddExtension(levelName, extension));
	}
	
	public static string GeneralMakeUniquePath(string path)
	{
		string uniquePath = MakeUnique(path);
		CreateMissingDirectories(uniquePath);
		
		return uniquePath;
	}
	
	public static string MakeUnique(string path)
	{
		// For example, "Blue" with ".png" becomes "Blue_", then 17 timestamp digits, then ".png".
		// Two calls within the same millisecond give the same path.
		return AppendToFileName(path, "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
	}
	
	public static string AppendToFileName(string path, string appendString)
	{
		// Directory plus stem, so the suffix lands before the extension.
		string pathWithoutExtension = GetPathWithoutExtension(path);
		string extension = Path.GetExtension(path);
		return pathWithoutExtension + appendString + extension;
	}
	
	public static string AddExtension(string path, string extension)
	{
		return path + extension;
	}
	
	public static string GetPathWithoutExtension(string path)
	{
		return Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
	}
	
	public static void CreateMissingDirectories(string path)
	{
		// Only the parent folder is created; writing the file is left to the caller.
		string folder = Path.GetDirectoryName(path);
		if (!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
	}
}
