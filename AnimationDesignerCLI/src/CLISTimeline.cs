/*
 * Pairs a native timeline pointer with the managed animation wrapper it belongs to; both are given
 * at construction and never change. IsSame compares native addresses, so separate wrappers
 * returned by repeated GetTimeLine calls can be matched.
 */
using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
	///
	///timeline  manager
	///
	public unsafe class CLISTimeline : IDisposable
	{
		unsafe private CSTimeline *m_pSTimeline;

		/// <summary>
		/// The owning animation wrapper as passed to the constructor, which
		/// CLISAnimation.GetTimeLine sets to itself.
		/// </summary>
		private CLISAnimation m_Animation;


        //-----------
        //Life cycle
        //-----------

        public unsafe CLISTimeline(CLISAnimation mAnimation, CSTimeline *pSTimeline){
			m_pSTimeline = pSTimeline;
			m_Animation = mAnimation;
		}

        private void ReleaseResources()
        {
        }


        //******************
        //Get the STimeline pointer
        //******************

        unsafe public CSTimeline *GetSTimeline()
		{
			return this.m_pSTimeline;
		}


		public CLISAnimation GetAnimation()
		{
			return this.m_Animation;
		}


		//judge

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsSame(CLISTimeline cliTimeline)
		{
            bool bRet = false;

			if (cliTimeline != null)
			{
                // Equal native addresses mean the same timeline; a null argument gives false.
                if ((IntPtr)cliTimeline.m_pSTimeline != (IntPtr)m_pSTimeline)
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

		///
		///Resource release
		///

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if(disposing) 
			{
				// ReleaseResources is empty, so nothing native is freed.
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
