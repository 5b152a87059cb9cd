/*
 * File-system copy helpers that report missing paths through Unity's error log rather than by
 * throwing. Copy decides whether the source is a file or a directory. CopyDir calls Copy on each
 * entry it lists, so whole directory trees are copied recursively. With overrideIfNewer set, an
 * existing destination file is replaced only when the source's last write time is later. The ToDir
 * variants first add the source's own name to the target directory.
 */
using System.IO;
using UnityEngine;

namespace Torvoto.Utils {
    public class FileUtils {
        /// <summary>
        /// Returns true only when both files exist and the source was written strictly later. Equal
        /// timestamps give false, and so does a missing file, after an error is logged.
        /// </summary>
        public static bool IsFileNewer(string sourceFile, string destFile) {
            if (!File.Exists(sourceFile)) {
                Debug.LogErrorFormat("源文件不存在:{0}", sourceFile);
                return false;
            }

            if (!File.Exists(destFile)) {
                Debug.LogErrorFormat("目标文件不存在:{0}", destFile);
                return false;
            }

            return File.GetLastWriteTime(sourceFile) > File.GetLastWriteTime(destFile);
        }

        public static void CopyFile(string source, string dest, bool overrideIfNewer = true)
        {
            if (!File.Exists(source)) {
                Debug.LogErrorFormat("源文件不存在:{0}", source);
                return;
            }

            var dir = Path.GetDirectoryName(dest);
            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("目标文件夹不存在:{0}", dir);
                return;
            }

            // Copies when overriding is off, when the destination is missing, or when the source
            // is newer. So overrideIfNewer set to false means the destination is always
            // overwritten. For example, with it set to true and an older destination, IsFileNewer
            // returns true and the copy replaces the file; with equal times nothing is copied.
            if (!overrideIfNewer || !File.Exists(dest) || IsFileNewer(source, dest)) {
                try {
                    File.Copy(source, dest, true);
                }
                catch(System.Exception e) {
                    Debug.LogErrorFormat("在复制文件{0}到{1}的时候出现异常：{2}", source, dest, e);
                }
            }
        }

        public static void CopyDir(string source, string dest, bool overrideIfNewer = true)
        {
            if (!Directory.Exists(source)) {
                Debug.LogErrorFormat("源文件目录不存在{0}", source);
                return;
            }

            // The parent of dest must already exist; only the final directory level is created
            // below.
            var dir = Path.GetDirectoryName(dest);
            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("源文件目录不存在{0}", dir);
                return;
            }

            // If creating the directory fails, the error is logged but the loop below still runs,
            // and each child copy then fails its own directory check and logs again.
            if (!Directory.Exists(dest)) {
                try {
                    Directory.CreateDirectory(dest);
                }
                catch(System.Exception e) {
                    Debug.LogErrorFormat("在复制文件{0}到{1}的时候出现异常：{2}", source, dest, e);
                }
            }

            // Returns both files and subdirectories; each is copied under dest with the same name,
            // recursing through Copy.
            var fileAndDirs = Directory.GetFileSystemEntries(source);
            foreach (var fileAndDir in fileAndDirs) {
                var name = Path.GetFileName(fileAndDir);
                Copy(fileAndDir, Path.Combine(dest, name), overrideIfNewer);
            }
        }

        public static void Copy(string sourcePath, string targetPath, bool overrideIfNewer = true)
        {
            if (File.Exists(sourcePath)) {
                CopyFile(sourcePath, targetPath, overrideIfNewer);
            }
            else if (Directory.Exists(sourcePath)) {
                CopyDir(sourcePath, targetPath, overrideIfNewer);
            }
            else {
                Debug.LogErrorFormat("复制源既不是文件也不是文件夹，请确定路径是否正确: {0}", sourcePath);
            }
        }

        public static void CopyFileToDir(string source, string dir, bool overrideIfNewer = true) {
            if (!File.Exists(source)) {
                Debug.LogErrorFormat("源文件不存在:{0}", source);
                return;
            }

            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("目标文件夹不存在:{0}", dir);
                return;
            }

            var fileName = Path.GetFileName(source);
            CopyFile(source, Path.Combine(dir, fileName), overrideIfNewer);
        }

        /// <summary>
        /// Always uses the default overrideIfNewer of true.
        /// </summary>
        public static void CopyDirToDir(string source, string dir) {
            if (!Directory.Exists(source)) {
                Debug.LogErrorFormat("源文件不存在:{0}", source);
                return;
            }

            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("目标文件夹不存在:{0}", dir);
                return;
            }

            // For source a/b and dir c, the copy lands in c/b. A trailing separator on source
            // gives an empty file name, so the contents go straight into c.
            CopyDir(source, Path.Combine(dir, Path.GetFileName(source)));
        }

        /// <summary>
        /// Checks dir first, then dispatches like Copy but to the ToDir variants, leaving
        /// overrideIfNewer at true.
        /// </summary>
        public static void CopyToDir(string source, string dir) {
            if (!Directory.Exists(dir)) {
                Debug.LogErrorFormat("目标文件夹不存在:{0}", dir);
                return;
            }

            if (File.Exists(source)) {
                CopyFileToDir(source, dir);
            }
            else if (Directory.Exists(source)) {
                CopyDirToDir(source, dir);
            }
            else {
                Debug.LogErrorFormat("复制源既不是文件也不是文件夹，请确定路径是否正确: {0}", source);
            }
        }
    }
}
