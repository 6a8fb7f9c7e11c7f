using System.IO;

namespace Core.Loading
{
    /// <summary>
    /// Copies the save file out to a path of the player's and back in. A backslash in the path is read as
    /// this machine's directory separator. IO errors are thrown to the caller.
    /// </summary>
    public static class SaveStateFileIOStreamer
    {
        public static void ExportSaveStateToPath(string path)
        {
            PlayerPreferences.Save();
            File.Copy(PlayerPreferences.SaveFilePath, LocalPath(path), true);
        }

        public static void ImportSaveStateFromPath(string path)
        {
            File.Copy(LocalPath(path), PlayerPreferences.SaveFilePath, true);
            PlayerPreferences.Load();
        }

        private static string LocalPath(string path) => path.Replace('\\', Path.DirectorySeparatorChar);
    }
}
