/*
 * Declares utility operations: stopping a process, dump and restore by path, and paged queries
 * returned as string arrays. It also defines two void(int) delegates, an int-carrying
 * UpdateHandler event and a KnownFolder enum of Windows folder names.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using System.Data.SqlClient;
using System.Windows.Documents;
using log4net;
using System.Windows;
using System.IO.Compression;
using System.Security;
using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;
using System.Dynamic;

namespace Braledor.Api
{
    public delegate void UpdateEventHandler(int value);
    /// <summary>
    /// This delegate is the type of IUtilApi.UpdateHandler.
    /// </summary>
    public delegate void UpdateEventHandlerUtil(int value);
    /// <summary>
    /// Values are implicit and follow declaration order from zero, so AccountPictures is 0 and
    /// AdminTools is 1. Inserting or reordering members changes any stored number.
    /// </summary>
    public enum KnownFolder
    {
        AccountPictures, AdminTools, ApplicationShortcuts, CameraRoll, CDBurning, CommonAdminTools, CommonOemLinks, CommonPrograms,
        CommonStartMenu, CommonStartup, CommonTemplates, Contacts, Cookies, Desktop, DeviceMetadataStore, Documents, DocumentsLibrary, Downloads,
        Favorites, Fonts, GameTasks, History, ImplicitAppShortcuts, InternetCache, Libraries, Links, LocalAppData, LocalAppDataLow, LocalizedResourcesDir,
        Music, MusicLibrary, NetHood, OriginalImages, PhotoAlbums, PicturesLibrary, Pictures, Playlists, PrintHood, Profile, ProgramData, ProgramFiles, ProgramFilesX64,
        ProgramFilesX86, ProgramFilesCommon, ProgramFilesCommonX64, ProgramFilesCommonX86, Programs, Public, PublicDesktop, PublicDocuments, PublicDownloads,
        PublicGameTasks, PublicLibraries, PublicMusic, PublicPictures, PublicRingtones, PublicUserTiles, PublicVideos, QuickLaunch, Recent, RecordedTVLibrary,
        ResourceDir, Ringtones, RoamingAppData, RoamedTileImages, RoamingTiles, SampleMusic, SamplePictures, SamplePlaylists, SampleVideos, SavedGames, SavedSearches,
        Screenshots, SearchHistory, SearchTemplates, SendTo, SidebarDefaultParts, SidebarParts, SkyDrive, SkyDriveCameraRoll, SkyDriveDocuments, SkyDrivePictures,
        StartMenu, Startup, System, SystemX86, Templates, UserPinned, UserProfiles, UserProgramFiles, UserProgramFilesCommon, Videos, VideosLibrary, Windows
    }

    public interface IUtilApi
    {
        event UpdateEventHandlerUtil UpdateHandler;

        void StopProcess();

        int Dump(string dumpPath);
        /// <summary>
        /// IsRemove defaults to true when omitted. Optional defaults are compiled into callers, so
        /// changing it here requires recompiling them.
        /// </summary>
        int Restore(string path, bool IsRemove = true);
        /// <summary>
        /// nDataRtpe defaults to 0, so a two-argument call is the same as passing 0.
        /// </summary>
        string[] NeisData(int nPage, int nSchoolType, int nDataRtpe = 0);

        /// <summary>
        /// The nine body-type lists are positional and all of the same type, so swapping two of
        /// them still compiles.
        /// </summary>
        string[] MeasureDataListData(int nPage, string sTitle, string sJapanTitle, string separator,
            List<string> lstBodyTypeAdult,
            List<string> lstBodyTypeKide,
            List<string> lstBodyTypeSmart,
            List<string> lstBodyTypeXSP,
            List<string> lstBodyTypeX7,
            List<string> lstBodyTypeI3,
            List<string> lstBodyTypeI3Kide,
            List<string> lstBodyType12Adult,
            List<string> lstBodyType12Kide);
    }

}
