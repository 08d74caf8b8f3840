/*
 * Adds, removes and binds HUD models in the native screen UI layer group of the viewer's scene
 * manager. Each call needs both the model's native pointer and the group, and does nothing without
 * either, except that RemoveHud clears the model in any case. BindBoxDragger attaches a box
 * dragger to one HUD model, and UnBindBoxDragger detaches it again.
 */
using System;
using System.Runtime.InteropServices;
using SyriNex;


namespace M3DCLI
{
	/// <summary>
    /// 界面更新管理类
    /// </summary>
    public class CLIScreenUILayerManager : IDisposable
    {
        private Viewer m_view;

        unsafe private M3D.ScreenUILayerGroup* m_hudLayerManager;

        unsafe public CLIScreenUILayerManager(Viewer view)
        {
            m_hudLayerManager = M3D.SceneManager.SceneManager_GetScreenUILayerGroup(M3D.View.View_GetSceneManager(view.GetView()));
        }

        unsafe public void RemoveHud(SModel hudModel)
        {
            M3D.ScreenUILayerGroup* pUi = m_hudLayerManager;
            M3D.Model *pModel = hudModel.GetModel();
            if ((void*)pModel != null)
            {
                
                if ((void*)pUi != null)
                {
                    M3D.ScreenUILayerGroup.ScreenUILayerGroup_RemoveHud(pUi, pModel);
                }
            }
            // Clear runs even when no native removal took place, so the model is emptied either
            // way.
            hudModel.Clear();
        }

        unsafe public void AddHud(SModel hudModel)
        {
            M3D.ScreenUILayerGroup* pUi = m_hudLayerManager;
            M3D.Model* pModel = hudModel.GetModel();
            if ((void*)pModel != null)
            {

                if ((void*)pUi != null)
                {
                    M3D.ScreenUILayerGroup.ScreenUILayerGroup_AddHud(pUi, pModel);
                }
            }
        }

        unsafe public void RemoveAllHud()
        {
            M3D.ScreenUILayerGroup* pGroup=m_hudLayerManager;
            if((void*)pGroup!=null)
            {
                // A single native call removes every HUD model, instead of calling RemoveHud for
                // each.
                M3D.ScreenUILayerGroup.ScreenUILayerGroup_RemoveAllHud(pGroup);
            }
        }

        unsafe public void BindBoxDragger(SModel hudModel, int boxDraggerType)
        {
            M3D.ScreenUILayerGroup* pUi = m_hudLayerManager;
            M3D.Model* pModel = hudModel.GetModel();
            if ((void*)pModel != null)
            {

                if ((void*)pUi != null)
                {
                    // boxDraggerType is passed through unchanged, and the native group interprets
                    // its value.
                    M3D.ScreenUILayerGroup.ScreenUILayerGroup_BindBoxDragger(pUi, pModel, boxDraggerType);
                }
            }
        }

        unsafe public void UnBindBoxDragger()
        {
            if ((void*)m_hudLayerManager != null)
            {
                // Takes no model, so it unbinds whatever box dragger the group currently has
                // bound.
                M3D.ScreenUILayerGroup.ScreenUILayerGroup_UnBindBoxDragger(m_hudLayerManager);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
