// Stand-in for the cloud services (see CloudServer.cs): the user's space, for real over the files
// this server keeps. A model is stored once under files/ by its MD5 (the MD5 is its model id); each
// user's space holds folders and files that refer to stored models, which its files and shares
// download. Shares, the share list, the model list and conversion tasks are kept with them. No
// converter is here: a conversion task is done as soon as it is added, its result being the stored
// model itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace CloudService
{
    internal class Space
    {
        private readonly CloudServer server;
        private readonly Account account;

        public Space(CloudServer server)
        {
            this.server = server;
            account = new Account(server);
        }

        private State State { get { return server.State; } }

        public void Register()
        {
            server.Map("userspace/folders", List);
            server.Map("userspace/files", List);
            server.Map("userspace/files/reference", Reference);
            server.Map("userspace/files/upload", Upload);
            server.Map("userspace/files/download", DownloadFile);
            server.Map("userspace/shares", Shares);
            server.Map("userspace/shares/add", AddShare);
            server.Map("userspace/shares/download", DownloadShare);
            server.Map("share/list", Shares);
            server.Map("models", Models);
            server.Map("convert/task/add", AddTask);
            server.Map("convert/task/list", r => Tasks(r, false));
            server.Map("convert/task/converted", r => Tasks(r, true));
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private string ModelPath(string md5)
        {
            return Path.Combine(server.DataDirectory, "files", md5);
        }

        private static Dictionary<string, object> FileJson(FileRecord f)
        {
            return new Dictionary<string, object>
            {
                { "userfileid", f.Id },
                { "name", f.Name },
                { "filename", f.FileName },
                { "filemd5", f.Md5 },
                { "filesize", f.Size.ToString() },
                { "type", Path.GetExtension(f.FileName).TrimStart('.').ToLowerInvariant() },
                { "desc", f.Desc },
                { "input", f.Image },
                { "modifytime", f.ModifyTime },
                { "isallowedconvert", "1" },
                { "isallowedaddfile", "1" },
            };
        }

        /// <summary>
        /// The folders and files in one folder of the user's space ("0" is the top).
        /// </summary>
        private object List(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            string parent = request.Get("parentfolderid", "parent_folder_id") ?? "0";
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["folders"] = State.Folders.Where(f => f.UserId == user.Id && f.Parent == parent).Select(f => new Dictionary<string, object>
            {
                { "name", f.Name }, { "folderid", f.Id }, { "parentfolderid", f.Parent }, { "modifytime", f.ModifyTime },
            }).ToList();
            reply["files"] = State.Files.Where(f => f.UserId == user.Id && f.Folder == parent).Select(FileJson).ToList();
            return reply;
        }

        private FileRecord AddFile(UserRecord user, string md5, long size, Request request, string fileName)
        {
            FileRecord file = new FileRecord
            {
                Id = (State.NextId++).ToString(),
                UserId = user.Id,
                Folder = request.Get("folder_id") ?? "0",
                Name = request.Get("name") ?? fileName,
                FileName = fileName,
                Md5 = md5,
                Size = size,
                Desc = request.Get("description") ?? "",
                ModifyTime = Now(),
            };
            State.Files.Add(file);
            return file;
        }

        /// <summary>
        /// The reply to a stored upload; an upload for a meeting (its "meetingid") makes the file
        /// that meeting's model.
        /// </summary>
        private Dictionary<string, object> Stored(FileRecord file, bool existed, Request request)
        {
            MeetingRecord meeting = State.Meetings.Find(m => m.Id == request.Get("meetingid"));
            if (meeting != null)
            {
                meeting.ModelMd5 = file.Md5;
                meeting.ModelName = file.FileName;
            }
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["is_exist"] = existed ? "1" : "0";
            reply["user_file_id"] = file.Id;
            reply["model_id"] = file.Md5;
            return reply;
        }

        /// <summary>
        /// The reference check before an upload: a model this server already holds (same MD5) is
        /// added to the user's space without sending it again ("0"); otherwise "1001" asks for the
        /// file.
        /// </summary>
        private object Reference(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            string md5 = (request.Get("file_md5sum") ?? "").ToLowerInvariant();
            if (md5.Length == 0 || !File.Exists(ModelPath(md5)))
            {
                return Account.Reply("1001", "file not stored yet");
            }
            FileRecord file = State.Files.FirstOrDefault(f => f.UserId == user.Id && f.Md5 == md5);
            bool existed = file != null;
            if (file == null)
            {
                file = AddFile(user, md5, new FileInfo(ModelPath(md5)).Length, request, request.Get("file_name") ?? request.Get("name"));
            }
            return Stored(file, existed, request);
        }

        /// <summary>
        /// Stores the uploaded model (field "modelfile") and adds it to the user's space; the MD5
        /// sent must be the file's.
        /// </summary>
        private object Upload(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            byte[] content;
            if (!request.Files.TryGetValue("modelfile", out content))
            {
                return Account.Reply("1", "no model file");
            }
            string md5;
            using (MD5 hash = MD5.Create())
            {
                md5 = string.Concat(hash.ComputeHash(content).Select(b => b.ToString("x2")));
            }
            string sent = request.Get("file_md5sum");
            if (!string.IsNullOrEmpty(sent) && !string.Equals(sent, md5, StringComparison.OrdinalIgnoreCase))
            {
                return Account.Reply("1", "md5 does not match the file");
            }
            long used = State.Files.Where(f => f.UserId == user.Id).Sum(f => f.Size);
            if (used + content.Length > user.SpaceSize)
            {
                return Account.Reply("1101", "space full");
            }
            File.WriteAllBytes(ModelPath(md5), content);
            return Stored(AddFile(user, md5, content.Length, request, request.FileNames["modelfile"]), false, request);
        }

        /// <summary>
        /// The stored model of one file of the user's space.
        /// </summary>
        private object DownloadFile(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            FileRecord file = State.Files.FirstOrDefault(f => f.UserId == user.Id && f.Id == request.Get("user_file_id"));
            return file == null ? Account.Reply("1", "no such file") : (object)File.ReadAllBytes(ModelPath(file.Md5));
        }

        /// <summary>
        /// The stored model of a share (anyone's: the share list is open to every user).
        /// </summary>
        private object DownloadShare(Request request)
        {
            if (account.Session(request) == null)
            {
                return Account.Reply("1", "not signed in");
            }
            ShareRecord share = State.Shares.FirstOrDefault(x => x.Sn.ToString() == request.Get("share_id"));
            FileRecord file = share == null ? null : State.Files.FirstOrDefault(f => f.Id == share.FileId);
            return file == null ? Account.Reply("1", "no such share") : (object)File.ReadAllBytes(ModelPath(file.Md5));
        }

        private object AddShare(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            string fileId = request.Get("user_file_id");
            if (!State.Files.Any(f => f.UserId == user.Id && f.Id == fileId))
            {
                return Account.Reply("1", "no such file");
            }
            State.Shares.Add(new ShareRecord
            {
                Sn = State.Shares.Count == 0 ? 1 : State.Shares.Max(s => s.Sn) + 1,
                UserId = user.Id,
                FileId = fileId,
                Type = request.Get("share_type") ?? "0",
                Title = request.Get("title"),
                Desc = request.Get("share_desc"),
                Time = Now(),
            });
            return Account.Reply("0", "");
        }

        /// <summary>
        /// The shares of one user or of all ("all"), newest first, below sn_max when given, at most
        /// limit of them.
        /// </summary>
        private object Shares(Request request)
        {
            string target = request.Get("target_user_id", "targetuserid") ?? "all";
            int limit;
            if (!int.TryParse(request.Get("limit"), out limit))
            {
                limit = 10;
            }
            int snMax;
            bool below = int.TryParse(request.Get("sn_max"), out snMax);
            List<Dictionary<string, object>> list = State.Shares
                .Where(s => (target == "all" || s.UserId == target) && (!below || s.Sn < snMax))
                .OrderByDescending(s => s.Sn).Take(limit).Select(s =>
                {
                    UserRecord owner = State.Users.First(u => u.Id == s.UserId);
                    FileRecord file = State.Files.First(f => f.Id == s.FileId);
                    return new Dictionary<string, object>
                    {
                        { "share_id", s.Sn.ToString() }, { "sn", s.Sn.ToString() }, { "user_id", owner.Id },
                        { "user_img", owner.Image }, { "user_nickname", owner.NickName }, { "name", file.Name },
                        { "image", file.Image }, { "size", file.Size.ToString() }, { "share_type", s.Type },
                        { "show_type", "0" }, { "title", s.Title }, { "desc", s.Desc }, { "share_time", s.Time },
                        { "file_size", file.Size.ToString() }, { "file_name", file.FileName }, { "file_md5", file.Md5 },
                        { "annotate_count", "0" }, { "comments", new object[0] }, { "likenames", new object[0] },
                    };
                }).ToList();
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["shareResources"] = list;
            return reply;
        }

        /// <summary>
        /// The model library: every stored model once, newest first, a page at a time (pagenum
        /// from 1).
        /// </summary>
        private object Models(Request request)
        {
            int page, size;
            if (!int.TryParse(request.Get("pagenum"), out page) || page < 1)
            {
                page = 1;
            }
            if (!int.TryParse(request.Get("pageRecorders"), out size) || size < 1)
            {
                size = 10;
            }
            return State.Files.GroupBy(f => f.Md5).Select(g => g.First()).Reverse()
                .Skip((page - 1) * size).Take(size).Select(f => new Dictionary<string, object>
                {
                    { "id", f.Md5 }, { "name", f.Name }, { "createtime", f.ModifyTime }, { "imagefilepathX", f.Image },
                    { "svlSize", f.Size.ToString() }, { "svlfilepathX", "files/" + f.Md5 },
                    { "author", State.Users.First(u => u.Id == f.UserId).NickName },
                }).ToList();
        }

        private object AddTask(Request request)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            string fileId = request.Get("userfileid", "user_file_id");
            if (!State.Files.Any(f => f.UserId == user.Id && f.Id == fileId))
            {
                return Account.Reply("1", "no such file");
            }
            State.Tasks.Add(new TaskRecord { Id = (State.NextId++).ToString(), UserId = user.Id, FileId = fileId, Converted = true, Time = Now() });
            return Account.Reply("0", "");
        }

        private object Tasks(Request request, bool converted)
        {
            UserRecord user = account.Session(request);
            if (user == null)
            {
                return Account.Reply("1", "not signed in");
            }
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["rows"] = State.Tasks.Where(t => t.UserId == user.Id && t.Converted == converted).Select(t =>
            {
                FileRecord file = State.Files.First(f => f.Id == t.FileId);
                return new Dictionary<string, object>
                {
                    { "taskid", t.Id }, { "userfileid", file.Id }, { "filename", file.FileName },
                    { "filesize", file.Size.ToString() }, { "createtime", t.Time },
                };
            }).ToList();
            return reply;
        }
    }
}
