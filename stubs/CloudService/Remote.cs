// Stand-in for the cloud services (see CloudServer.cs): the remote model server the viewer's
// communicators ask for models (the host points them here with SetServerAddress), and the download
// of stored models (the model list's svlfilepath, the frame's download manager). The remote models
// are the files under remote/ in the data folder, by file name; the stored ones those under files/.
using System.IO;

namespace CloudService
{
    internal class Remote
    {
        private readonly CloudServer server;

        public Remote(CloudServer server)
        {
            this.server = server;
        }

        public void Register()
        {
            server.Map("remote/model", Model);
            server.Map("files", Stored);
        }

        /// <summary>
        /// The model file named by "file" (the whole file: the viewer shows the assembly it asked
        /// for); a missing one fails.
        /// </summary>
        private object Model(Request request)
        {
            return File.ReadAllBytes(Path.Combine(server.DataDirectory, "remote", Path.GetFileName(request.Get("file") ?? "")));
        }

        /// <summary>
        /// The stored model whose MD5 follows files/ in the path.
        /// </summary>
        private object Stored(Request request)
        {
            return File.ReadAllBytes(Path.Combine(server.DataDirectory, "files", Path.GetFileName(request.Rest)));
        }
    }
}
