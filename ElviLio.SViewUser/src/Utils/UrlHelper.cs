using System.Collections.Generic;

namespace ElviLio.SViewUser.Utils
{
    /// <summary>
    /// URL帮助类.<br />
    /// Holds the URL table of the product type chosen by Init; GetUrl reads from it.
    /// </summary>
    public class UrlHelper
    {
        private static Dictionary<UrlEnum, string> urls = new Dictionary<UrlEnum, string>();

        /// <summary>
        /// The product type of the table in use.
        /// </summary>
        public static ProductType CurType { get; private set; }

        /// <summary>
        /// Chooses the table: the Enterprise modes use the enterprise server, the App modes the
        /// portal.
        /// </summary>
        public static void Init(ProductType type)
        {
            CurType = type;
            UrlBase table;
            if (type == ProductType.HybirdWebEmbedEnterprise || type == ProductType.FullWebEmbedEnterprise)
            {
                table = new EnterpriseUrl();
            }
            else
            {
                table = new AppUrl();
            }
            urls = table.GetURLDictionary();
        }

        public static string GetUrl(UrlEnum key)
        {
            return urls[key];
        }
    }
}
