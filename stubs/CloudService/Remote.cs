// Stand-in for the cloud services (see CloudServer.cs): the remote model server the viewer's
// communicators ask for models (the host points them here with SetServerAddress). The remote models
// are the files under remote/ in the data folder, by file name. The download of stored models
// (files/<md5>, for the model list and the frame's download manager) is MySpacePage's.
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
        }

        /// <summary>
        /// The model file named by "file" (the whole file: the viewer shows the assembly it asked
        /// for); a missing one fails.
        /// </summary>
        private object Model(Request request)
        {
            return File.ReadAllBytes(Path.Combine(server.DataDirectory, "remote", Path.GetFileName(request.Get("file") ?? "")));
        }
    }
}
