/*
 * Reads files shipped with the app and copies them to persistent storage so they can be opened by
 * path. The streaming-assets readers load through WWW and block by spinning until the request
 * completes. The iOS and Android path helpers return a path under persistentDataPath, copying the
 * bundled file there first when it is missing. The copy methods also replace an existing copy
 * whose size differs from the source.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    public static class AssetPath
    {

        public static byte [] GetFileBytes(string fileName)
        {
            var filePath = Application.streamingAssetsPath + "/" + fileName;
            WWW www = new WWW(filePath);
            // Busy-waits on isDone, so the call does not return until the load has finished.
            while (!www.isDone) { }
            return www.bytes;
        }

        public static string GetFileText(string fileName)
        {
            var filePath = Application.streamingAssetsPath + "/" + fileName;
            WWW www = new WWW(filePath);
            while (!www.isDone) { }
            return www.text;
        }

        public static string GetIosFilePath(string filename)
        {
            string persistentPath =
                string.Format("{0}/{1}", Application.persistentDataPath, filename);

            // Only a missing file triggers a copy here; an existing copy of a different size is
            // replaced only when CopyIOSFile is called directly.
            if (!File.Exists(persistentPath))
            {
                CopyIOSFile(filename);
            }

        return persistentPath;
        }

        //This is the function to copy file in IOS
        public static void CopyIOSFile(string filename)
        {
            string srcFilePath = Application.dataPath + "/Raw/" + filename;
            string persistentFilePath = string.Format("{0}/{1}", Application.persistentDataPath, filename);

            if (File.Exists(persistentFilePath))
            {
                var srcFileInfo = new FileInfo(srcFilePath);
                var persistentFileInfo = new FileInfo(persistentFilePath);
                // Size is the only change test, so a source edited without changing its length
                // keeps the old copy.
                if (srcFileInfo.Length != persistentFileInfo.Length)
                {
                    File.Delete(persistentFilePath);
                    File.Copy(srcFilePath, persistentFilePath);
                }
            }
            else
            {
                File.Copy(srcFilePath, persistentFilePath);
            }
        }

        //This is the function to copy file in Android
        public static string GetAndroidFilePath(string filename)
        {
            string path = Application.persistentDataPath + "/" + filename;

            if (!File.Exists(path))
            {
                CopyAndroidFile(filename);
            }

            return path;
        }

        public static void CopyAndroidFile(string filename)
        {

            var fullFileName = Application.streamingAssetsPath + "/" + filename;
             
            WWW www = new WWW(fullFileName);
            while (!www.isDone) { }

            // The parent directory is created first, since filename can contain subfolders.
            var directoryName  = Path.GetDirectoryName(Application.persistentDataPath + "/" + filename);
            if(!Directory.Exists(directoryName ))
            {
                Directory.CreateDirectory(directoryName );
            }
            var fileIsChange = false;
            var filePath = Application.persistentDataPath + "/" + filename;
            if (File.Exists(filePath))
            {
                var persistentFileInfo = new FileInfo(filePath);
                // Same length check as the iOS copy, here against the loaded bytes; the file is
                // written only when it is missing or its size differs.
                if (www.bytes.Length != persistentFileInfo.Length)
                {
                    fileIsChange = true;
                }
            }else
            {
                fileIsChange = true;
            }

            if (fileIsChange)
            {
                File.WriteAllBytes(filePath, www.bytes);
            }
        }

    }
}
