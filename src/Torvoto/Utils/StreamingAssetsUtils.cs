/*
 * Builds paths under Unity's streaming assets folder and lists the files there recursively,
 * filtered by extension.
 */
using System.IO;
using UnityEngine;

namespace Torvoto.Utils
{
    public static class StreamingAssetsUtils
    {
        public static string[] GetAllFiles(string path, string extention = ".*") {
            string dir = GetPath(path);
            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("文件夹不存在:{0}", dir);
                // A missing folder gives an empty array, not null.
                return new string[] {};
            }

            // The pattern is "*" followed by the extension, so ".png" becomes "*.png", searched
            // through all subfolders.
            return Directory.GetFiles(dir, "*" + extention, SearchOption.AllDirectories);
        }

        public static string GetPath(string path) {
            return Path.Combine(Application.streamingAssetsPath, path);
        }
    }
}
