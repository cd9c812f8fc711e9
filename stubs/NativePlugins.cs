// Plain stand-in for VoxelBusters Native Plugins (sign-in, cloud key-value store, game services).
// Sign-in succeeds with the machine's user name as alias unless a test sets LocalUser.failWith;
// the cloud store keeps its values in memory, and in the file that CLOUD_STORE names when it is
// set, so that two save folders act as two devices; reports and UIs answer through their callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Common;

public static class NPBinding
{
    public static CloudServices CloudServices = new CloudServices();
    public static GameServices GameServices = new GameServices();
}

namespace VoxelBusters.NativePlugins.Common
{
    public delegate void SignInCompletion(bool _success, string _error);
    public delegate void ReportCompletion(bool _success, string _error);
    public delegate void ViewClosed(string _error);
}

namespace VoxelBusters.NativePlugins.Demo
{
    /// <summary>Named by PaidModeControl's using directive only; nothing in it is called.</summary>
    internal static class Namespace { }
}

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    public class CloudServices
    {
        public delegate void KeyValueStoreInitialised(bool _success);
        public static event KeyValueStoreInitialised KeyValueStoreDidInitialiseEvent;

        readonly Dictionary<string, object> store = new Dictionary<string, object>();

        /// <summary>The file that keeps the store between runs, one "KEY long|string VALUE" a line.</summary>
        static string StoreFile { get { return Environment.GetEnvironmentVariable("CLOUD_STORE"); } }

        public void Initialise()
        {
            Debug.Log("CloudServices.Initialise");
            if (!string.IsNullOrEmpty(StoreFile) && File.Exists(StoreFile))
                foreach (string[] line in File.ReadAllLines(StoreFile).Select(l => l.Split(' ', 3)))
                    store[line[0]] = line[1] == "long" ? (object)long.Parse(line[2]) : line[2];
            if (KeyValueStoreDidInitialiseEvent != null) KeyValueStoreDidInitialiseEvent(true);
        }

        public long GetLong(string key) { return store.TryGetValue(key, out object v) && v is long l ? l : 0; }
        public void SetLong(string key, long value) { store[key] = value; }
        public string GetString(string key) { return store.TryGetValue(key, out object v) ? v as string : null; }
        public void SetString(string key, string value) { store[key] = value; }
        public void Synchronise()
        {
            Debug.Log("CloudServices.Synchronise");
            if (!string.IsNullOrEmpty(StoreFile))
                File.WriteAllLines(StoreFile, store.Select(p => p.Key + (p.Value is long ? " long " : " string ") + p.Value));
        }
    }

    public class LocalUser
    {
        /// <summary>Set by a test to make the next sign-ins fail with this error.</summary>
        public static string failWith;

        public bool IsAuthenticated { get; private set; }
        public string Alias { get { return IsAuthenticated ? Environment.UserName : null; } }

        public void Authenticate(SignInCompletion _onCompletion)
        {
            IsAuthenticated = failWith == null;
            Debug.Log("LocalUser.Authenticate " + IsAuthenticated);
            _onCompletion(IsAuthenticated, failWith);
        }

        public void SignOut(SignInCompletion _onCompletion)
        {
            IsAuthenticated = false;
            _onCompletion(true, null);
        }

        public override string ToString() { return "[LocalUser: Alias=" + Alias + "]"; }
    }

    public class GameServices
    {
        public readonly LocalUser LocalUser = new LocalUser();

        void Report(string what, ReportCompletion done)
        {
            Debug.Log("GameServices." + what);
            if (LocalUser.IsAuthenticated) done(true, null);
            else done(false, "not signed in");
        }

        public void ReportProgressWithGlobalID(string _achievementGID, double _progress, ReportCompletion _onCompletion)
        {
            Report("ReportProgress " + _achievementGID + " " + _progress, _onCompletion);
        }

        public void ReportScoreWithGlobalID(string _leaderboardGID, long _score, ReportCompletion _onCompletion)
        {
            Report("ReportScore " + _leaderboardGID + " " + _score, _onCompletion);
        }

        public void ShowAchievementsUI(ViewClosed _onCompletion)
        {
            Debug.Log("GameServices.ShowAchievementsUI");
            _onCompletion(null);
        }

        public void ShowLeaderboardUIWithGlobalID(string _leaderboardGID, eLeaderboardTimeScope _timeScope, ViewClosed _onCompletion)
        {
            Debug.Log("GameServices.ShowLeaderboardUI " + _leaderboardGID + " " + _timeScope);
            _onCompletion(LocalUser.IsAuthenticated ? null : "not signed in");
        }
    }
}
