/*
 * Launches external processes, either a Windows Explorer window on a path or a file opened with
 * its default handler.
 */
using System.Diagnostics;

namespace Obdetor.Utility {
    public static class SystemUtils
    {
        public static void OpenExplorer(string path) {
            Process.Start("explorer", path.Replace('/', '\\'));
        }

        public static void OpenFile(string path) {
            Process.Start(path);
        }
    }
}
