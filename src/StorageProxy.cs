using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace RubiksCube
{
    /// <summary>
    /// <p>Generic storage proxy implementation to wrap XNA intricacies.</p>
    /// <p>We currently assume to have a game with a single device and a single container, meaning
    /// only one player can have stats saved.</p>
    /// <p>Class is mostly a utility class, not supporting instantiation.</p>
    /// <p>Since we apply a Singleton instance, exit shouldn't be implemented either.</p>
    /// <p>All loading/saving of game related runtime configurations will be performed using
    /// this class.</p>
    /// <p>The device won't be loaded immediately, only after 
    /// calling <see cref="Initialize(IStoreListener)"/>, also we query each update of the game if any new
    /// device has been plugged and try to load the storage device.</p>
    /// </summary>
    public sealed class StorageProxy
    {
        /// <summary>
        /// <p>Listener interface to perform initialization control.</p>
        /// <p>Currently there's no notification for player logging in and out, 
        /// meaning the game will only have resume feature getting a save file.</p>
        /// </summary>
        public interface IStoreListener
        {
            void OnInitComplete();
        }

        #region Static Proxy Implementation
        /// <summary>
        /// These file names get a per-player prefix from GetUserFileName. All of them live in the
        /// same container.
        /// </summary>
        private static readonly string ScoresFile = @"score.xml";
        private static readonly string AwardsFile = @"awards.xml";
        private static readonly string GameSaveFile = @"gamesave.xml";
        private static readonly string OptionsFile = @"options.xml";

        /// <summary>
        /// The device and flag are volatile because the selector callback sets them from the
        /// Guide's asynchronous completion.
        /// </summary>
        private static volatile StorageDevice device;
        private static volatile bool showed = false;

        private static IStoreListener listener;

        private static object sync = new object();
        private static readonly string StorageName = "Cubix Classic";

        public static bool Initialized
        {
            // A disconnected device is dropped and the flag cleared, so the next Initialize call
            // opens the selector again.
            get
            {
                if (device != null && !device.IsConnected)
                {// disconnected, force it to re-init
                    device = null;
                    showed = false;
                }
                return device != null && device.IsConnected;
            }
        }

        /// <summary>
        /// Called every update until a device is connected. The flag stops the selector from being
        /// opened again while it is already pending.
        /// </summary>
        public static void Initialize(IStoreListener listener)
        {
            StorageProxy.listener = listener;

            if (!Guide.IsVisible && !showed)
            {
                if (device == null || !device.IsConnected)
                {
                    // show device selector
                    try
                    {
                        Guide.BeginShowStorageDeviceSelector(StorageDeviceSelectorCallback, null);
                        showed = true;
                    }
                    catch { device = null; showed = false; }
                }
            }
        }

        /// <summary>
        /// Callback for storage selector.
        /// </summary>
        private static void StorageDeviceSelectorCallback(IAsyncResult result)
        {
            // A completed selection notifies the listener even if no device was chosen. Anything
            // else clears the flag so the selector is shown again.
            if (result != null && result.IsCompleted)
            {
                // Get the selected storage device
                device = Guide.EndShowStorageDeviceSelector(result);
                listener.OnInitComplete();
            }
            else
            {
                device = null;
                showed = false;
            }
        }

        /// <summary>
        /// <p>Can be used by derived classes to save state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while storing data, so watch out
        /// when and what to save!</p>
        /// </summary>
        public static void SaveScore(string gamer, ref HiScore score)
        {
            Save(score, GetUserFileName(gamer,ScoresFile));
        }

        /// <summary>
        /// <p>Can be used by derived classes to save state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while storing data, so watch out
        /// when and what to save!</p>
        /// </summary>
        public static void SaveAwards(string gamer, ref Awards awards)
        {
            Save(awards, GetUserFileName(gamer, AwardsFile));
        }

        /// <summary>
        /// <p>Can be used by derived classes to save state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while storing data, so watch out
        /// when and what to save!</p>
        /// </summary>
        public static void SaveGame(string gamer, ref GameSave save)
        {
            Save(save, GetUserFileName(gamer, GameSaveFile));
        }

        /// <summary>
        /// <p>Can be used by derived classes to save state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while storing data, so watch out
        /// when and what to save!</p>
        /// </summary>
        public static void SaveConfig(string gamer)
        {
            Save(new Config(), GetUserFileName(gamer, OptionsFile));
        }

        /// <summary>
        /// For example, gamer "p1" and "score.xml" give "p1-score.xml".
        /// </summary>
        private static string GetUserFileName(string user, string file)
        {
            return string.Format("{0}-{1}", user,file);
        }

        /// <summary>
        /// Does nothing when no device is selected. File.Create overwrites any existing file, so
        /// each save fully replaces the previous one.
        /// </summary>
        private static void Save(object obj, string fileName)
        {
            if (device != null)
            {
                using (StorageContainer container = device.OpenContainer(StorageName))
                {
                    string filePath = Path.Combine(container.Path, fileName);
                    using (FileStream output = File.Create(filePath))
                    {
                        XmlSerializer serializer = new XmlSerializer(obj.GetType());
                        serializer.Serialize(output, obj);
                        output.Close();
                    }
                    container.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no device, the file is missing, or opening or deserializing
        /// fails. Callers treat null as "use defaults".
        /// </summary>
        private static object Load(string fileName, Type type)
        {
            object obj = null;
            if (device != null)
            {
                try
                {
                    using (StorageContainer container = device.OpenContainer(StorageName))
                    {
                        string filePath = Path.Combine(container.Path, fileName);
                        if (File.Exists(filePath))
                        {
                            using (FileStream input = File.OpenRead(filePath))
                            {
                                try
                                {
                                    XmlSerializer serializer = new XmlSerializer(type);
                                    using (XmlReader reader = XmlReader.Create(input))
                                    {
                                        obj = serializer.Deserialize(reader);
                                    }
                                }
                                catch
                                {
                                    // we shouldn't worry about read failures, instead game should behave normally
                                }
                            }
                        }
                    }
                }
                catch {}
            }

            return obj;
        }

        /// <summary>
        /// <p>Can be used by derived classes to retrieve state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while retrieving data, so watch out
        /// when and what to load!</p>
        /// </summary>
        public static HiScore LoadScore(string gamer)
        {
            // When a score file was loaded, it becomes the singleton. Otherwise the singleton is
            // reset to an empty table of MaxEntries rows.
            HiScore score = HiScore.Instance;

            object loaded = Load(GetUserFileName(gamer,ScoresFile), score.GetType());

            if (loaded != null)
            {
                HiScore.Instance = (HiScore)loaded;
                score = HiScore.Instance;
            }
            else
            {
                HiScore.Instance = new HiScore(HiScore.MaxEntries);
                score = HiScore.Instance;
            }

            return score;
        }

        /// <summary>
        /// <p>Can be used by derived classes to retrieve state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while retrieving data, so watch out
        /// when and what to load!</p>
        /// </summary>
        public static void LoadConfig(string gamer)
        {
            Load(GetUserFileName(gamer, OptionsFile), typeof(Config));
        }

        /// <summary>
        /// <p>Can be used by derived classes to retrieve state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while retrieving data, so watch out
        /// when and what to load!</p>
        /// </summary>
        public static Awards LoadAwards(string gamer)
        {
            // When an awards file was loaded, it becomes the singleton. Otherwise the singleton is
            // reset to MaxAwards entries.
            Awards awards = Awards.Instance;

            object loaded = Load(GetUserFileName(gamer, AwardsFile), awards.GetType());

            if (loaded != null)
            {
                Awards.Instance = (Awards)loaded;
                awards = Awards.Instance;
            }
            else
            {
                Awards.Instance = new Awards(Awards.MaxAwards);
                awards = Awards.Instance;
            }

            return awards;
        }

        /// <summary>
        /// <p>Can be used by derived classes to retrieve state.</p>
        /// <p>This method is not asynchronous and can lead to
        /// game to freeze while retrieving data, so watch out
        /// when and what to load!</p>
        /// </summary>
        public static GameSave LoadGame(string gamer)
        {
            GameSave save = GameSave.Instance;

            object loaded = Load(GetUserFileName(gamer, GameSaveFile), save.GetType());

            // A loaded save replaces the singleton. Otherwise a default save with zero ticks is
            // used, which reports IsEmpty and leaves Resume disabled.
            if (loaded != null)
            {
                GameSave.Instance = (GameSave)loaded;
                save = GameSave.Instance;
            }
            else
            {
                GameSave.Instance = new GameSave();
                save = GameSave.Instance;
            }

            return save;
        }
        #endregion
    }
}
