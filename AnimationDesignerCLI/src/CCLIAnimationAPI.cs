/*
 * Wraps a native animation-API object that the constructor creates, and forwards record checks,
 * reverse-play state, saving, auto-save, key-editor updates and behavior-action creation to native
 * calls. Each of those methods first checks the native pointer for null and returns a fixed
 * fallback value when it is missing. The class also stores an SA manager reference and the active
 * animation folder that callers set. It exposes two events, RecordEvent and
 * CurrentTickChangedEvent, which the Fire methods raise with new empty arguments.
 * RecColorWinkMaxTimes also raises RecordEvent when its native call returns nonzero.
 */
using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    public unsafe partial class CCLIAnimationAPI : IDisposable
    {
        //----------
        //member
        //----------

        private unsafe CAnimationAPI *m_pAnimationAPI;

        /// <summary>
        /// The constructor sets this to null, and in this class it is only read back by
        /// GetSAManager.
        /// </summary>
        private CCLISimulationAnimationManager m_pSAManager;

        /// <summary>
        /// Null until SetActiveAnimationFolder stores a folder; any value, null included, is kept
        /// as given.
        /// </summary>
        private CLISAnimation m_ActiveAnimationFolder;

        //
        // 摘要:
        //     Represents the method that will handle RecordEvent events.
        //
        // param name="eventArgs"Event arguments.
        public delegate void SRecordEventHandlerDelegate(SRecordEventArgs eventArgs);


        //
        // 摘要:
        //     Represents the method that will handle CurrentTickChangedEvent events.
        //
        // param name="eventArgs"Event arguments.
        public delegate void SCurrentTickChangedEventHandlerDelegate(SCurrentTickChangedEventArgs eventArgs);


        ///
        /// RecordEvent
        ///
        public event  SRecordEventHandlerDelegate RecordEvent;
            


        ///
        ///dispatch RecordEvent event
        /// 
        unsafe protected void raise_RecordEvent( SRecordEventArgs value0)
        {
            // Copying the delegate to a local first means a handler removed by another thread
            // between the test and the call cannot cause a null invocation.
            SRecordEventHandlerDelegate temp = this.RecordEvent;
		    if(temp != null) 
		    {
			     temp(value0);
		    }
        }

        ///
        /// CurrentTickChangedEvent
        ///
        public event  SCurrentTickChangedEventHandlerDelegate CurrentTickChangedEvent;

        ///
        ///dispatch CurrentTickChangedEvent event

        unsafe protected void raise_CurrentTickChangedEvent( SCurrentTickChangedEventArgs value0)
        {
            // Uses the same local copy before the null test as raise_RecordEvent.
            SCurrentTickChangedEventHandlerDelegate temp = this.CurrentTickChangedEvent;
		    if(temp != null) 
		    {
			     temp(value0);
		    }
        }

        //-----------
        //Lifecycle
        //-----------

        unsafe public CCLIAnimationAPI()
        {
                // Both native arguments are 0. Every other native-backed method tests this pointer
                // for null, so a null result makes them return their fallback values.
                m_pAnimationAPI = CreateCAnimationAPI(0, 0);
                m_pSAManager = null;
                m_ActiveAnimationFolder = null;
        }


        //-------------
        //Judgment and correlation declarations
        //-------------

        /// Judging this SA file for record
        
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsEnableRec()
		{
			CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
			if(pAnimationAPI == null)
			{
				return false;
			}
            // The native result is returned unchanged; the second argument is always 0.
            return OnRecord(pAnimationAPI, 0);
		}


        /// Get the SA manager
        
        public CCLISimulationAnimationManager GetSAManager()
        {
            return m_pSAManager;
        }


		/// Get the current active animation folder

		public CLISAnimation GetActiveAnimationFolder()
		{
			return m_ActiveAnimationFolder;
		}


		/// Set the presence of an animation folder

		public void SetActiveAnimationFolder(CLISAnimation pActiveAnimationFolder){
			m_ActiveAnimationFolder = pActiveAnimationFolder;
		}


        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsReversePlay()
		{
			CAnimationAPI *pAnimationAPI;
            // Starts as false, so a missing native object reads the same as reverse play being
            // off.
            bool bFlg = false;

			pAnimationAPI = this.m_pAnimationAPI;
			if( pAnimationAPI != null)
			{
				bFlg = bIsReversePlay(pAnimationAPI);
			}

            return bFlg;
		}


		/// Set the status of reverse plays

		public unsafe void SetReversePlay([MarshalAs(UnmanagedType.U1)] bool bFlg)
		{
			CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
			if(pAnimationAPI != null)
			{
				// This call resolves to the native overload that takes the pointer, not to this
				// one-argument method, so it does not recurse.
				SetReversePlay(pAnimationAPI, bFlg);
			}
		}


        /// Save SA file

        public unsafe int SaveSAFile()
        {
            // -1 is the result when there is no native object; otherwise the native return code
            // passes through as is.
            int ret = -1;
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                ret = SaveSAFile(pAnimationAPI);
            }

            return ret;
        }

        /// Determine whether the SA file name and path is empty
        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool SAFilePathNameIsEmpty()
        {
            CAnimationAPI *pAnimationAPI;
            // Defaults to false when there is no native object.
            bool ret = false;

            pAnimationAPI = this.m_pAnimationAPI;
            if(pAnimationAPI != null)
            {
                ret  = SAFilePathNameIsEmpty(pAnimationAPI);
            }

            return  ret;
        }


		///Dispatch RecordEvent event
		public void FireRecordEvent()
		{
			SRecordEventHandlerDelegate temp;

            // Each fire builds a new, empty argument object, so handlers receive no caller data.
            SRecordEventArgs e = new SRecordEventArgs();

			temp = this.RecordEvent;
			if( temp != null) 
			{
				temp(e);
			}

		}


		///Dispatch CurrentTickChangedEvent event
		public void FireCurrentTickChangedEvent()
		{	
			SCurrentTickChangedEventHandlerDelegate temp;

            // Each fire passes handlers a new, empty argument object.
            SCurrentTickChangedEventArgs e = new SCurrentTickChangedEventArgs();

			temp = this.CurrentTickChangedEvent;
			if( temp != null) 
			{
				temp(e);
			}
		}


        /// Maximum number of records date

        public unsafe int RecColorWinkMaxTimes(float fDelay)
        {
            // The result is 1 only when the native object exists and the native call returns
            // nonzero, and that same case raises RecordEvent first. For example, a missing object
            // or a native 0 both give 0 and raise no event.
            bool isRec = false;
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                // fDelay passes through unchanged; the third native argument is always 0.
                if(onSARecColorWinkMaxTimes(pAnimationAPI, fDelay, 0) != 0)
                {
                    isRec = true;

                    ///Raise the record event
                    SRecordEventArgs e = new SRecordEventArgs();

                    SRecordEventHandlerDelegate temp;
                    temp = this.RecordEvent;
                    if( temp != null) 
                    {
                        temp(e);
                    }
                }
                else
                {
                    isRec = false;
                }
            }

            if(isRec == false)
            {
                return 0;
            }

            return 1;
        }


        /// SA file automatically preserved
        
        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool AutoSaveSAFile()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;

            if (pAnimationAPI != null)
            {
                // Gives the native result, or false when there is no native object.
                return AutoSaveSAFile(pAnimationAPI);
            }
            else
            {
                return false;
            }
        }

        /// Update action editor value calculated
        
        public unsafe void UpdateKeyEditor()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                SendKeyEditorData(pAnimationAPI);
            }
        }


        public unsafe CLISBehaviorAction GetNewBehaviorAction()
        {
            NS_SimulationAnimation.CSBehaviorAction *pBehaviorAction;

            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                //Create behavior action
                pBehaviorAction = NewBehaviorAction(pAnimationAPI);
                // A null native action gives null rather than a wrapper around a null pointer, and
                // so does a missing native object.
                if(pBehaviorAction != null)
                {
                    return new CLISBehaviorAction(pBehaviorAction);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }


        //-----------
        //resources
        //-----------
        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose() 
        {
            // Calls the virtual Dispose(bool), whose body in this class is empty, so nothing
            // native is released here.
            this.Dispose(true);
		    GC.SuppressFinalize(this);
        }
    }
    
}
