/*
 * Adds lights to and removes them from the native light manager of the viewer's scene manager,
 * passing each light's model pointer as a native base light.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
	 public class CLILightManager: IDisposable
    {
         private Viewer m_view;
         unsafe private M3D.LightManager *m_lightManager;
         unsafe public CLILightManager(Viewer view)
         {
             m_lightManager = M3D.SceneManager.SceneManager_GetLightManager(M3D.View.View_GetSceneManager(view.GetView()));
         }
         unsafe public void RemoveLight(SLight light)
         {
             M3D.LightManager * pLm=m_lightManager;
             M3D.BaseLight* pBaseLight=(M3D.BaseLight*)light.GetModel();
             if((void*)pBaseLight!=null )
             {
                 if((void*)pLm!=null)
                 {
                     M3D.LightManager.LightManager_RemoveLight(pLm, pBaseLight);
                 }
             }
             // Runs whether or not the native removal happened, so the light is cleared even when
             // there is no model or no manager.
             light.Clear();
         }

         unsafe public void AddLight(SLight light)
         {
             M3D.LightManager* pLm = m_lightManager;
             M3D.BaseLight* pBaseLight = (M3D.BaseLight*)light.GetModel();
             // When there is no model or no manager, the add is skipped and nothing reports it.
             if ((void*)pBaseLight != null)
             {
                 if ((void*)pLm != null)
                 {
                     M3D.LightManager.LightManager_AddLight(pLm, pBaseLight);
                 }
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
