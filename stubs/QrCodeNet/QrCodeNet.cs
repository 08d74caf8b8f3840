// Stand-in for Gma.QrCodeNet (QR code encoder and renderer, not served here): the encoder, the code's
// module matrix and the GDI renderer the share windows call. The encoding itself is done by the
// served QRCoder package; the renderer draws the matrix into an image of the asked size.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        L
    }

    public class BitMatrix
    {
        private readonly bool[,] modules;

        public BitMatrix(bool[,] modules)
        {
            this.modules = modules;
        }

        public int Width { get { return modules.GetLength(0); } }

        public bool this[int i, int j] { get { return modules[i, j]; } }
    }

    public class QrCode
    {
        public BitMatrix Matrix { get; internal set; }
    }

    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            this.level = level;
        }

        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = new QrCode();
            if (content == null)
            {
                return false;
            }
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, (QRCodeGenerator.ECCLevel)level))
            {
                // QRCoder's matrix holds a four-module quiet zone on each side; the matrix here holds none.
                int size = data.ModuleMatrix.Count - 8;
                bool[,] modules = new bool[size, size];
                for (int i = 0; i < size; i++)
                {
                    for (int j = 0; j < size; j++)
                    {
                        modules[i, j] = data.ModuleMatrix[j + 4][i + 4];
                    }
                }
                qrCode.Matrix = new BitMatrix(modules);
            }
            return true;
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules
    {
        Zero = 0
    }

    /// <summary>
    /// The whole code, quiet zone included, fits codeSize pixels.
    /// </summary>
    public class FixedCodeSize
    {
        public FixedCodeSize(int codeSize, QuietZoneModules quietZone)
        {
            CodeSize = codeSize;
            QuietZone = quietZone;
        }

        public int CodeSize { get; private set; }
        public QuietZoneModules QuietZone { get; private set; }
    }

    public class GraphicsRenderer
    {
        private readonly FixedCodeSize size;

        public GraphicsRenderer(FixedCodeSize size)
        {
            this.size = size;
        }

        public void WriteToStream(BitMatrix matrix, ImageFormat format, Stream stream)
        {
            int quiet = (int)size.QuietZone;
            float module = (float)size.CodeSize / (matrix.Width + 2 * quiet);
            using (Bitmap bitmap = new Bitmap(size.CodeSize, size.CodeSize))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                for (int i = 0; i < matrix.Width; i++)
                {
                    for (int j = 0; j < matrix.Width; j++)
                    {
                        if (matrix[i, j])
                        {
                            g.FillRectangle(Brushes.Black, (i + quiet) * module, (j + quiet) * module, module, module);
                        }
                    }
                }
                bitmap.Save(stream, format);
            }
        }
    }
}
