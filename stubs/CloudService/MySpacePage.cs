// Stand-in for the cloud services (see CloudServer.cs): the cloud plug-in's page and the models it
// links. /windows/myspace lists the models of the user's space (the session named by "onlineid";
// the plug-in's window names none, so then every stored model once), each a link that hands the
// model's path to the viewer through window.SViewApp.OpenFile; the viewer puts the server's address
// before it. /files/<md5>[/<file name>] sends the stored model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace CloudService
{
    internal class MySpacePage
    {
        private readonly CloudServer server;
        private readonly Account account;

        public MySpacePage(CloudServer server)
        {
            this.server = server;
            account = new Account(server);
        }

        private State State { get { return server.State; } }

        public void Register()
        {
            server.Map("windows/myspace", Page);
            server.Map("files", Model);
        }

        private object Page(Request request)
        {
            UserRecord user = account.Session(request);
            IEnumerable<FileRecord> files = user == null
                ? State.Files.GroupBy(f => f.Md5).Select(g => g.First())
                : State.Files.Where(f => f.UserId == user.Id);
            StringBuilder html = new StringBuilder("<html><body><h1>myspace</h1><ul>");
            foreach (FileRecord file in files)
            {
                string path = "/files/" + file.Md5 + "/" + Uri.EscapeDataString(file.FileName).Replace("'", "%27");
                html.AppendFormat("<li><a href=\"#\" onclick=\"window.SViewApp.OpenFile('{0}'); return false;\">{1}</a></li>",
                    path, HttpUtility.HtmlEncode(file.Name));
            }
            return html.Append("</ul></body></html>").ToString();
        }

        /// <summary>
        /// The stored model whose MD5 starts the rest of the path (the file name after it is for
        /// the viewer, which reads the type from it).
        /// </summary>
        private object Model(Request request)
        {
            string md5 = request.Rest.Split('/')[0].ToLowerInvariant();
            if (!State.Files.Any(f => f.Md5 == md5))
            {
                return Account.Reply("1", "no such file");
            }
            return File.ReadAllBytes(Path.Combine(server.DataDirectory, "files", md5));
        }
    }
}
