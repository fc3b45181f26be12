/*
 * Database service that shared code resolves through DependencyService. It opens the connection,
 * reads and updates mantra, last-played and repeat records, and creates, seeds and reads the
 * version, like and update tables that UpgradeDB relies on.
 */
using PriteVel.Classes;
using MediaManager.Library;
using SQLite;
using System.Collections.Generic;
namespace PriteVel.Interfaces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnectionWithCreateDatabase();
        List<MantraModel> GetCategoryDetailsWithAudio();
        MantraModel Get(int id);
        LastPlayedModel GetLastPlayedAudio();
        RepeatAudioModel GetRepeatAudioNo();
        void TostMessage(string message);

        int Update(MantraModel mantraModel);
        /// <summary>
        /// Takes the player's media item rather than a stored model.
        /// </summary>
        int UpdateLastPlayed(IMediaItem media);
        int UpdateRepeatNo(RepeatAudioModel repeatAudioModel);

        string GetMusicPath(string webpath);
        List<MantraModel> GetFevList();
        /// <summary>
        /// GetDatabaseVersion calls this only after GetVersionInfo throws a SQLiteException with
        /// one particular HResult.
        /// </summary>
        void CreateVersionTable();
        VersionInfo GetVersionInfo();
        /// <summary>
        /// Upg0To1 inserts a single row with Version set to 1 through this method.
        /// </summary>
        int InsertVersionInfo(VersionInfo versionInfo);

        void CreateAppLikeTable();
        int InsertAppLike(Applike applike);
        int UpdateAppLike(Applike applike);
        Applike GetAppLike();

        void CreateAppUpdateTable();
        int InsertAppUpdate(AppUpdate appUpdate);
        int UpdateAppUpdate(AppUpdate appUpdate);
        AppUpdate GetAppUpdate();

    }
}
