/*
 * Wraps a native timeline-range pointer and reports its begin and end key-frame indices. It also
 * carries an optional CLISTimeline link that callers set separately.
 * CLISAnimation.MirrorImageSelect reads the raw pointer through GetSTimelineRange. The index
 * getters return -1 when the pointer is null.
 */
using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
	public unsafe partial class CLISTimelineRange : IDisposable
	{
		unsafe private CTimeLineRange *m_pTimeLineRange;

		/// <summary>
		/// Not set by the constructor; stays null until SetCLISTimeline is called.
		/// </summary>
		private CLISTimeline m_CLISTimeline;

        //-----------
        //Initialization
        //-----------

        unsafe public CLISTimelineRange(CTimeLineRange* pTimeLineRange)
		{
			m_pTimeLineRange = pTimeLineRange;
		}


        //-----------
        //Release
        //-----------

		private void ReleaseResources()
		{
		}



		/// Get timeline range
        
        unsafe public CTimeLineRange* GetSTimelineRange()
		{
			return m_pTimeLineRange;
		}



		//***************
		/// Get the first frame key frame
		//***************

		unsafe public int GetBeginKeyFrameIndex()
		{
			CTimeLineRange *pTimeLineRange = this.m_pTimeLineRange;
			// -1 stands for a missing native range.
			if(pTimeLineRange == null)
			{
				return -1;
			}

			return GetBeginKeyFrameIndex(pTimeLineRange);
		}



		/// Get end key frame

		unsafe public int GetEndKeyFrameIndex()
		{
			CTimeLineRange *pTimeLineRange = this.m_pTimeLineRange;
			// -1 stands for a missing native range, as in GetBeginKeyFrameIndex.
			if (pTimeLineRange == null) 
			{
				return -1;
			}

			return GetEndKeyFrameIndex(pTimeLineRange);
		}



		/// Get timeline information

		public CLISTimeline GetCLISTimeline()
		{
			return m_CLISTimeline;
		}


		/// Set timeline information

		public void SetCLISTimeline(CLISTimeline cliSTimeline)
		{
			m_CLISTimeline = cliSTimeline;
		}

		

		/// Determine whether both wrap the same timeline range

        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsSame(CLISTimelineRange cliTimelineRange)
		{
            bool bRet = false;

			if (cliTimelineRange != null)
			{
                // Equal native addresses mean the same range; a null argument gives false.
                if ((IntPtr)cliTimelineRange.m_pTimeLineRange != (IntPtr)m_pTimeLineRange)
                {
                    return bRet;
                }
                else
                {
                    bRet = true;
                }
			}
            return bRet;
		}

        //----
        // timerange pointer
        //----

        unsafe public  int GetTLRangePtrAddress()
        {
            int pAddress = 0;
            CTimeLineRange *rangePtr = this.m_pTimeLineRange;
            if(rangePtr != null)
            {
                // The address is cast to a 32-bit int; 0 is returned when there is no range.
                pAddress = (int)rangePtr;
            }

            return pAddress;
        }

        //-----------
        //資源の領域
        //-----------

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // ReleaseResources is empty, so disposing leaves the native range untouched.
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
