/*
 * Android implementation of the ISQLite dependency service, giving shared code access to a bundled
 * SQLite database, toasts and local audio paths. GetConnectionWithCreateDatabase must run first:
 * it copies the seed database out of the app assets when no copy exists yet and keeps the open
 * connection in con, which every query method uses. The lastPlayedAudio, repeatAudio, applike and
 * appUpdate tables are each handled as a single-row record, since their UPDATE statements have no
 * WHERE clause. The version, applike and appUpdate tables are created at run time, and their
 * Create, Insert, Update and Get methods are meant to be called in that order.
 */
using PriteVel.Classes;
using PriteVel.Droid.Classes;
using PriteVel.Interfaces;
using Android.Content.Res;
using Android.OS;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

[assembly: Dependency(typeof(ISQLite_Android))]

namespace PriteVel.Droid.Classes
{
    public class ISQLite_Android : ISQLite
    {
        /// <summary>
        /// Null until GetConnectionWithCreateDatabase runs, so calling any query method before it
        /// throws a NullReferenceException.
        /// </summary>
        private SQLite.SQLiteConnection con;
        public SQLite.SQLiteConnection GetConnectionWithCreateDatabase()
        {
            try
            {
                // Removes the file named PriteVelNew.sqlite from the documents folder; any failure
                // is swallowed so startup still goes on to open the main database.
                var oldDbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "PriteVelNew.sqlite");
                if (File.Exists(oldDbPath))
                {
                    File.Delete(oldDbPath);
                }
            }
            catch
            {

            }
            // The asset is copied only when the file is missing, so rows changed by earlier runs,
            // such as favourites and the last played track, survive a restart.
            if (!File.Exists(Globals.DbAndroidPath))
            {
                using (var dataStream = new FileStream(Globals.DbAndroidPath, FileMode.Create, System.IO.FileAccess.Write))
                {
                    AssetManager assets = Forms.Context.Assets;
                    using (var assetStream = assets.Open(Globals.DbName))
                        assetStream.CopyTo(dataStream);
                }
            }
            // The second argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime values
            // are stored as tick counts.
            con = new SQLite.SQLiteConnection(Globals.DbAndroidPath, true);
            return con;
        }

        public void TostMessage(string message)
        {
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Long).Show();
        }

        public List<MantraModel> GetFevList()
        {
            // Only the listed columns are read, so any other MantraModel properties keep their
            // default values.
            string query = @"SELECT ID,isfev, dosh, mantra, remark, count, audiourl, thumbnail,  categoryid FROM mantraenteries WHERE isfev=1 ";
            var FevList = con.Query<MantraModel>(query);
            return FevList;
        }

        public List<MantraModel> GetCategoryDetailsWithAudio()
        {
            string query = "SELECT * FROM mantraenteries";
            var ctg = con.Query<MantraModel>(query);
            return ctg;
        }

        public MantraModel Get(int id)
        {
            string query = string.Format(@"SELECT * FROM mantraenteries WHERE Id={0}", id);
            // FindWithQuery returns the first matching row, or null when no row has that Id.
            var item = con.FindWithQuery<MantraModel>(query);
            return item;
        }

        public LastPlayedModel GetLastPlayedAudio()
        {
            string query = "SELECT * FROM lastPlayedAudio";
            // The table is used as a single row; FindWithQuery returns that row, or null when the
            // table is empty.
            var model = con.FindWithQuery<LastPlayedModel>(query);
            return model;
        }

        public RepeatAudioModel GetRepeatAudioNo()
        {
            string query = "SELECT * FROM repeatAudio";
            var model = con.FindWithQuery<RepeatAudioModel>(query);
            return model;
        }

        public int Update (MantraModel mantraModel)
        {
            string query = "UPDATE mantraenteries SET dosh=@Dosh, mantra=@Mantra, remark=@Remark, count=@Count, audiourl=@Audiourl, thumbnail=@Thumbnail, category=@Category, categoryThumbnail=@CategoryThumbnail, lastPlayed=@LastPlayed, totalPlayedDuration=@TotalPlayedDuration, isToggled=@IsToggled, isShuffled=@IsShuffled, trackNo=@TrackNo, isFavourite=@IsFavourite, favouriteImage=@FavouriteImage, track=@Track WHERE id=@Id";
            // Arguments are bound by position, so their order must match the order of the @
            // placeholders in the query. The result is the number of rows changed, 0 when no row
            // has that Id.
            int rows = con.Execute(query, mantraModel.Dosh, mantraModel.Mantra, mantraModel.Remark, mantraModel.Count, mantraModel.Audiourl, mantraModel.Thumbnail, mantraModel.Category, mantraModel.CategoryThumbnail, mantraModel.LastPlayed, mantraModel.TotalPlayedDuration, mantraModel.IsToggled, mantraModel.IsShuffled, mantraModel.TrackNo, mantraModel.IsFavourite, mantraModel.FavouriteImage, mantraModel.Track, mantraModel.Id);
            return rows;
        }

        public int UpdateLastPlayed(MediaManager.Library.IMediaItem media)
        {
            string query = null;
            // The isFavourite column is filled from IsMetadataExtracted, set here from whether the
            // current queue item belongs to the "Favourites" album.
            if(Globals.MediaManager.Queue.Current.Album == "Favourites")
            {
                media.IsMetadataExtracted = true;
            }
            else
            {
                media.IsMetadataExtracted = false;
            }
            // With no WHERE clause every row is overwritten; if the table is empty nothing is
            // written and 0 is returned.
            query = "UPDATE lastPlayedAudio SET audioId=@AudioId, category=@Category, title=@Title, displayTitle=@DisplayTitle, isFavourite=@IsFavourite";
            // int.Parse throws a FormatException unless media.Id is numeric text, for example "12"
            // becomes 12.
            int rows = con.Execute(query, int.Parse(media.Id), media.Album, media.Title, media.DisplayTitle, media.IsMetadataExtracted);
            return rows;
        }

        public int UpdateRepeatNo(RepeatAudioModel repeatAudioModel)
        {
            // Updates every row; returns 0 and stores nothing when repeatAudio is empty.
            string query = "UPDATE repeatAudio SET repeatNo=@RepeatNo";
            int rows = con.Execute(query, repeatAudioModel.RepeatNo);
            return rows;
        }

        public string GetMusicPath(string webpath)
        {
            // For "a/b/om.mp3" the filename is "om.mp3", looked up as Pritevel/om.mp3 on external
            // storage. A path ending in '/' yields an empty filename, so the combined path is the
            // folder itself, File.Exists is false and the web path is returned.
            string[] parts = webpath.Split('/');
            string filename = parts[parts.Length - 1];
            string sdcard = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Pritevel");

            string filefullpath = System.IO.Path.Combine(sdcard, filename);

            if (System.IO.File.Exists(filefullpath))
            {
                return filefullpath;
            }
            else
            {
                return webpath;
            }

        }

        public void CreateVersionTable()
        {
            // There is no IF NOT EXISTS clause, so running this when the table already exists
            // makes sqlite-net throw a SQLiteException.
            string query = "CREATE TABLE version (version INTEGER)";
            con.Execute(query);
        }

        public VersionInfo GetVersionInfo()
        {
            string query = "SELECT * FROM version";
            var info = con.FindWithQuery<VersionInfo>(query);
            return info;
        }

        public int InsertVersionInfo(VersionInfo versionInfo)
        {
            // VALUES with no column list fills the columns in table order, here the single version
            // column.
            string query = "INSERT INTO version VALUES(@Version);";
            var rows = con.Execute(query, versionInfo.Version);
            return rows;
        }

        public void CreateAppLikeTable()
        {
            // sqlite-net stores .NET booleans as 0 or 1.
            string query = "CREATE TABLE applike (likeCount INTEGER, isNeverShow Boolean)";
            con.Execute(query);
        }

        public int InsertAppLike(Applike applike)
        {
            string query = "INSERT INTO applike VALUES(@LikeCount, @IsNeverShow);";
            var rows = con.Execute(query, applike.LikeCount, applike.IsNeverShow);
            return rows;
        }

        public int UpdateAppLike(Applike applike)
        {
            // There is no WHERE clause, so it changes every row and does nothing on an empty
            // table; InsertAppLike has to have added the row first.
            string query = "UPDATE applike SET likeCount=@LikeCount, isNeverShow=@IsNeverShow";
            var rows = con.Execute(query, applike.LikeCount, applike.IsNeverShow);
            return rows;
        }

        public Applike GetAppLike()
        {
            string query = "SELECT * FROM applike";
            var applike = con.FindWithQuery<Applike>(query);
            return applike;
        }
        public void CreateAppUpdateTable()
        {
            // There is no IF NOT EXISTS clause, so running this a second time throws.
            string query = "CREATE TABLE appUpdate (showDate TEXT)";
            con.Execute(query);
        }

        public int InsertAppUpdate(AppUpdate appUpdate)
        {
            string query = "INSERT INTO appUpdate VALUES(@ShowDate);";
            var rows = con.Execute(query, appUpdate.ShowDate);
            return rows;
        }

        public int UpdateAppUpdate(AppUpdate appUpdate)
        {
            // Like UpdateAppLike, it changes every row and writes nothing until InsertAppUpdate
            // has added one.
            string query = "UPDATE appUpdate SET showDate=@ShowDate";
            var rows = con.Execute(query, appUpdate.ShowDate);
            return rows;
        }

        public AppUpdate GetAppUpdate()
        {
            string query = "SELECT * FROM appUpdate";
            var appUpdate = con.FindWithQuery<AppUpdate>(query);
            return appUpdate;
        }
    }
}
