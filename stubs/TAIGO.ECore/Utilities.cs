// Replacement for the launcher core library's helpers: files, the Electron window and random text.
using ElectronSharp.API;

namespace TAIGO.ECore.Utilities
{
    public static class FileUtils
    {
        public static void FileDelete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }

    public static class ElectronHelper
    {
        public static BrowserWindow GetWindow() => Electron.WindowManager.BrowserWindows.First();

        /// <summary>Loads the address in the launcher's window.</summary>
        public static Task Redirect(string url)
        {
            GetWindow().LoadURL(url);
            return Task.CompletedTask;
        }
    }
}

namespace ECore.Utilities
{
    public static class StringUtils
    {
        private const string Letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public static string RandomString(int length, bool upperCase)
        {
            string letters = upperCase ? Letters.Substring(26) : Letters;
            return string.Concat(Enumerable.Range(0, length).Select(_ => letters[Random.Shared.Next(letters.Length)]));
        }
    }
}
