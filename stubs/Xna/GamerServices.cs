// Stand-in for the XNA Framework 3.1: the Xbox LIVE services (sign-in, presence, marketplace,
// trial) and the storage device. Nobody is ever signed in, the game is unpaid (a trial) unless a
// test's own call says otherwise, and the storage device is the folder SavedGames under the
// working directory. Only the members that the game calls are here.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Does nothing: there are no services to pump.
    /// </summary>
    public sealed class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public enum GamerPresenceMode
    {
        AtMenus,
        DifficultyEasy,
        DifficultyMedium,
        DifficultyHard
    }

    public sealed class GamerPresence
    {
        private GamerPresence()
        {
        }

        public GamerPresenceMode PresenceMode { get; set; }
    }

    /// <summary>
    /// A signed-in profile. None ever is.
    /// </summary>
    public sealed class SignedInGamer
    {
        private SignedInGamer()
        {
        }

        public string Gamertag { get; private set; }

        public GamerPresence Presence { get; private set; }
    }

    public sealed class SignedInGamerCollection
    {
        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// Null: no profile is signed in on any pad.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public static class Guide
    {
        /// <summary>
        /// True: the game is not paid for. Only a test sets it to false, to play a paid copy.
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// False: the guide never shows.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Shows nothing, so nobody signs in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// A purchase needs a profile signed in on the pad; none is, so this always throws.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            if (Gamer.SignedInGamers[player] == null)
            {
                throw new InvalidOperationException("No profile is signed in to buy with.");
            }
        }

        /// <summary>
        /// Completes at once with the one device, and calls back.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.CompletedTask;
            callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The folder SavedGames under the working directory.
    /// </summary>
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// The folder SavedGames/titleName, made when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(Path.Combine("SavedGames", titleName)).FullName);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return this.path; }
        }

        public void Dispose()
        {
        }
    }
}
