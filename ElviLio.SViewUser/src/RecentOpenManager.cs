using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 最近打开的模型.<br />
    /// Public fields are what is saved; the properties expose them to the item template bindings,
    /// so a rename through the field shows in the list and is saved with it.
    /// </summary>
    public class OpendedModelInfo
    {
        public string name;
        public string localPath;
        public DateTime openTime;

        public string Name { get => name; set => name = value; }
        public string LocalPath { get => localPath; set => localPath = value; }
        public DateTime OpenTime { get => openTime; set => openTime = value; }
    }

    /// <summary>
    /// 最近打开记录管理.<br />
    /// The list of recently opened models of the signed-in user, newest first, kept in a file per
    /// user under DataDirectory. OnUserLogin loads the user's list, SaveRecentInfo writes it back;
    /// every change raises RefreshDelegate so the list view reloads.
    /// </summary>
    public class RecentOpenManager
    {
        public delegate void RefreshHandler();
        public event RefreshHandler RefreshDelegate;

        private static RecentOpenManager _manager;
        private List<OpendedModelInfo> _data = new List<OpendedModelInfo>();

        /// <summary>
        /// Where the lists are kept.
        /// </summary>
        public static string DataDirectory = UserUtility.GetUserDataPath();

        public static RecentOpenManager GetRecentOpenManager()
        {
            if (_manager == null)
            {
                _manager = new RecentOpenManager();
            }
            return _manager;
        }

        private static string GetFilePath()
        {
            string user = LoginUserGlobal.UserInfo == null ? null : LoginUserGlobal.UserInfo.nickname;
            string fileName = string.IsNullOrEmpty(user) ? "RecentOpen.json" : "RecentOpen_" + user + ".json";
            return Path.Combine(DataDirectory, fileName);
        }

        /// <summary>
        /// Loads the list of the user now signed in (an empty list when the user has none).
        /// </summary>
        public void OnUserLogin()
        {
            string path = GetFilePath();
            _data = File.Exists(path) ? JsonConvert.DeserializeObject<List<OpendedModelInfo>>(File.ReadAllText(path)) : new List<OpendedModelInfo>();
            Refresh();
        }

        public void SaveRecentInfo()
        {
            Directory.CreateDirectory(DataDirectory);
            File.WriteAllText(GetFilePath(), JsonConvert.SerializeObject(_data));
        }

        public List<OpendedModelInfo> GetData()
        {
            return _data;
        }

        /// <summary>
        /// The models whose name holds key, case ignored.
        /// </summary>
        public List<OpendedModelInfo> GetDataByName(string key)
        {
            return _data.Where(m => m.name != null && m.name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        /// <summary>
        /// Puts an opened model at the top of the list; a model opened before moves up and takes
        /// the new name.
        /// </summary>
        public void AddRecentInfo(string localPath, string name)
        {
            _data.RemoveAll(m => string.Equals(m.localPath, localPath, StringComparison.OrdinalIgnoreCase));
            _data.Insert(0, new OpendedModelInfo { name = name, localPath = localPath, openTime = DateTime.Now });
            Refresh();
        }

        public void Delete(OpendedModelInfo model)
        {
            _data.Remove(model);
            Refresh();
        }

        public void Clear()
        {
            _data.Clear();
            Refresh();
        }

        private void Refresh()
        {
            if (RefreshDelegate != null)
            {
                RefreshDelegate();
            }
        }
    }
}
