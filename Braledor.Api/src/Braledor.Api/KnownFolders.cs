/*
 * Maps a KnownFolder value to a folder path for the current user. Most cases delegate to
 * Environment.GetFolderPath, two are built by hand, and the rest go through a name match with
 * Environment.SpecialFolder.
 */
using System;

namespace Braledor.Api
{
    /// <summary>
    /// 알려진 폴더(KnownFolder)의 경로
    /// </summary>
    public static class KnownFolders
    {
        public static string GetPath(KnownFolder knownFolder)
        {
            switch (knownFolder)
            {
                case KnownFolder.Documents: return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                case KnownFolder.Music: return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                case KnownFolder.Pictures: return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                case KnownFolder.Videos: return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                case KnownFolder.LocalAppData: return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Appends "Low" to the local app data path, so a path ending in AppData\Local
                // becomes one ending in AppData\LocalLow.
                case KnownFolder.LocalAppDataLow: return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low";   // AppData\LocalLow
                // Downloads has no Environment.SpecialFolder member, so it is built as the
                // Downloads child of the user profile.
                case KnownFolder.Downloads: return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                case KnownFolder.RoamingAppData: return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                case KnownFolder.ProgramData: return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                case KnownFolder.Profile: return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // Any other value is parsed by name as a SpecialFolder member. A KnownFolder name
                // with no same-named member makes Enum.Parse throw ArgumentException.
                default: return Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), knownFolder.ToString()));
            }
        }
    }
}
