namespace ElviLio.Base
{
    /// <summary>
    /// The read types SViewControl.OpenFile dispatches on.
    /// </summary>
    public enum ReadType
    {
        ReadFromeMemery = 1,
        ReadFromFiles = 2,
        ReadFromFile = 3
    }

    /// <summary>
    /// What to open: a byte buffer, several paths or one path. AddFileName names a model added
    /// from a buffer.
    /// </summary>
    public class ReadParameter
    {
        private readonly int readType;
        private readonly string[] filePaths;
        private byte[] byteBuffer;

        public ReadParameter(string filePath)
        {
            readType = (int)ReadType.ReadFromFile;
            filePaths = new string[] { filePath };
        }

        public ReadParameter(string[] filePaths)
        {
            readType = (int)ReadType.ReadFromFiles;
            this.filePaths = filePaths;
        }

        public ReadParameter(byte[] byteBuffer)
        {
            readType = (int)ReadType.ReadFromeMemery;
            this.byteBuffer = byteBuffer;
        }

        public string AddFileName { get; set; }

        public int GetReadType() { return readType; }

        public string GetfilePath() { return filePaths?[0]; }

        public string[] GetfilePaths() { return filePaths; }

        public byte[] GetByteBuffer() { return byteBuffer; }

        public void SetByteBuffer(byte[] byteBuffer) { this.byteBuffer = byteBuffer; }
    }
}
