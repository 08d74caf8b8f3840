namespace M3DCLI
{
	public class ViewNatives
    {
        /// <summary>
        /// A null viewer is ignored; otherwise fSpeed is passed through unchanged.
        /// </summary>
        public static void SetMouseSensitivity(Viewer viewer, float fSpeed)
        {
            if (viewer != null)
            {
                viewer.SetMouseSensitivity(fSpeed);
            }
        }
	}
}
