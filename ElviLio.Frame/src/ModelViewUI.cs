/*
 * Holds an item's ID, display name and image path, and builds a WPF BitmapImage from that path
 * each time PreViewImage is read. The Name setter rewrites any text containing a hyphen, and
 * ImgPath must be set before PreViewImage is read.
 */
using System;
using System.Linq;

using System.Windows.Media.Imaging;
using System.IO;

namespace ElviLio.Frame
{
    public class ModelViewUI
    {
        private int _id;
        private string _name;
        private string _imgpath;		

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get 
            {                              
                return _name;
            }
            set
            {
                // Keeps the first and last space-separated tokens and turns the hyphens in the
                // last one into colons, so "x y 1-2" becomes "x 1:2" and "1-2" becomes "1-2 1:2".
                // A null value throws here.
                if (value.Contains("-"))
                {
                    string[] datetime = value.Split(' ');
                    value = datetime.First() + " " + datetime.Last().Replace('-', ':');
                }
                _name = value;
            }
        }

        public BitmapImage PreViewImage
        {
            get
            {
                // Only this one pack URI is loaded through UriSource; any other value is opened as
                // a file path on disk.
                if (ImgPath.Equals("pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png"))
                {
                    BitmapImage preImage = new BitmapImage();
                    preImage.BeginInit();
                    preImage.CacheOption = BitmapCacheOption.OnLoad;
                    preImage.UriSource = new Uri(ImgPath, UriKind.Absolute);
                    preImage.EndInit();

                    return preImage;
                }
                else
                {
                    using (BinaryReader br = new BinaryReader(File.Open(ImgPath, FileMode.Open, FileAccess.Read)))
                    {
                        FileInfo fi = new FileInfo(ImgPath);
                        // The whole file is read into a byte array, so the bitmap decodes from a
                        // MemoryStream and not from the file itself.
                        byte[] bytes = br.ReadBytes((int)fi.Length);
                        br.Close();

                        BitmapImage preImage = new BitmapImage();
                        preImage.BeginInit();
                        preImage.StreamSource = new MemoryStream(bytes);
                        preImage.EndInit();
                        preImage.CacheOption = BitmapCacheOption.OnLoad;
                        br.Dispose();
                        return preImage;
                    }
                }
            }
        }

        public string ImgPath
        {
            get { return _imgpath; }
            set { _imgpath = value; }
        }		
    }
}
