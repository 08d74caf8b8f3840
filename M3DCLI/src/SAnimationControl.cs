/*
 * Wraps a native animation parser and controller for one Viewer, both starting as null. The play
 * and resume thread functions call into Module1 on the controller. Dispose destroys and frees the
 * parser first, then the controller. Playing state is read straight from the controller's first
 * int, where 1 means playing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using M3D;

namespace M3DCLI {
	public class SAnimationControl: IDisposable
	{
	protected Viewer m_viewer;
	protected unsafe AnimationControlParser* m_pParser;
	protected unsafe AnimationController* m_pController;
	protected Thread m_PlayThread;
	protected string m_strControlFilePath;

	private unsafe void PlayThreadFun()
	{
	    // Does nothing when no controller exists; the same null check guards ResumeThreadFun.
	    if (m_pController != null)
	    {
	        Module1.Play(m_pController);
	    }
	}

	private unsafe void ResumeThreadFun(){
        if (m_pController != null)
        {
                Module1.Resume(m_pController);
        }


	}
	public unsafe SAnimationControl(Viewer viewer)
	{
	    m_viewer = viewer;
	    m_pParser = null;
	    m_pController = null;
	    m_PlayThread = null;
	    m_strControlFilePath = "";
	   
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fDispose)
	{
        // Native objects are freed only on explicit disposal; with fDispose false nothing happens.
        if (fDispose)
        {
            this.DestroyNativeObjects();
        }
    }

	private unsafe void DestroyNativeObjects()
	{
		 AnimationController* intPtr;
		 AnimationControlParser* pAnimationControlParser;
		AnimationControlParser* pointer = this.m_pParser;
		// Each pointer is destroyed, freed, then set to null, so a second Dispose finds nothing to
		// free.
		if (pointer != null)
		{
			pAnimationControlParser = pointer;
			Module1.DestroyParser(pAnimationControlParser);
			Module1.delete(pAnimationControlParser);
			this.m_pParser = null;
		}
		 AnimationController* pointer2 = this.m_pController;
		if (pointer2 != null)
		{
			intPtr = pointer2;
			Module1.DestroyController(intPtr);
			Module1.delete(intPtr);
			this.m_pController = null;
		}
		return;
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	public unsafe void Reset()
	{
		AnimationController* value = m_pController;
		// Writes 0 into the first int, the field IsPlaying tests, before calling Module1.Reset.
		if ((IntPtr)value != (IntPtr)0L)
		{
			*(int*)value = 0;
			Module1.Reset(m_pController);
		}
	}

	public void PauseSelectedModels()
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsPlaying()
	{
		bool flag;
		AnimationController* value = m_pController;
		if ((IntPtr)value == (IntPtr)0L)
		{
			return false;
		}
		// Only the value 1 counts as playing; a null controller returns false.
		if (*(int*)value != 1)
		{
			flag = false;
		}
		else
		{
			flag = true;
		}
		return flag;
	}

	public void SetControlFilePath(string strControlFilePath)
	{
        // Only stores the path; nothing here reads or checks it.
        m_strControlFilePath = strControlFilePath;
	}}
}
