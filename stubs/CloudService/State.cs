// Stand-in for the cloud services (see CloudServer.cs): what the services keep, saved as state.json.
using System.Collections.Generic;

namespace CloudService
{
    public class State
    {
        public List<UserRecord> Users = new List<UserRecord>();
        public List<FolderRecord> Folders = new List<FolderRecord>();
        public List<FileRecord> Files = new List<FileRecord>();
        public List<ShareRecord> Shares = new List<ShareRecord>();
        public List<TaskRecord> Tasks = new List<TaskRecord>();
        /// <summary>
        /// The SMS codes sent, by phone number.
        /// </summary>
        public Dictionary<string, string> Codes = new Dictionary<string, string>();
        /// <summary>
        /// The signed-in sessions: online id to user id.
        /// </summary>
        public Dictionary<string, string> Sessions = new Dictionary<string, string>();
        public List<TimGroupRecord> TimGroups = new List<TimGroupRecord>();
        public List<MeetingRecord> Meetings = new List<MeetingRecord>();
        public int NextId = 1;
    }

    public class UserRecord
    {
        public string Id;
        public string Name;
        public string Phone;
        public string Email;
        public string Password;
        public string NickName;
        public string Image = "";
        public string Vip = "0";
        public long SpaceSize = 1L << 30;
    }

    public class FolderRecord
    {
        public string Id;
        public string UserId;
        public string Parent;
        public string Name;
        public string ModifyTime;
    }

    /// <summary>
    /// A file in a user's space; its content is the stored model with the same MD5 (models are
    /// kept once, however many users hold them).
    /// </summary>
    public class FileRecord
    {
        public string Id;
        public string UserId;
        public string Folder;
        public string Name;
        public string FileName;
        public string Md5;
        public long Size;
        public string Desc;
        public string ModifyTime;
        public string Image = "";
    }

    public class ShareRecord
    {
        public int Sn;
        public string UserId;
        public string FileId;
        public string Title;
        public string Desc;
        public string Type;
        public string Time;
    }

    /// <summary>
    /// A TIM group (a meeting held over TIM); state "0" while open.
    /// </summary>
    public class TimGroupRecord
    {
        public string Id;
        public string UserId;
        public string Host;
        public string Name;
        public string CreateTime;
        public string State = "0";
    }

    /// <summary>
    /// A meeting registered by its host, with its members by device id and the stored model (by
    /// MD5) the host uploaded for it.
    /// </summary>
    public class MeetingRecord
    {
        public string Id;
        public string Title;
        public string Presenter;
        public string Password;
        public string State = "0";
        public string ModelMd5 = "";
        public string ModelName = "";
        public Dictionary<string, string> Members = new Dictionary<string, string>();
    }

    public class TaskRecord
    {
        public string Id;
        public string UserId;
        public string FileId;
        public bool Converted;
        public string Time;
    }
}
