/*
 * Pairs a managed list of path wrappers with a native path manager pointer. AddPath has the native
 * manager allocate a new path, and only when that succeeds does it record the wrapper and bind it
 * to that native path. ClearData drops the native pointer and clears every stored wrapper, so
 * later AddPath calls on the same instance return false. Lookups read only the managed list.
 */
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    public unsafe class CCLIAnimationPathManager
    {
        // 指针
        unsafe CAniPathManager* m_pPathManager;
        // 路径
        System.Collections.ArrayList m_arrPath;
        // 构造函数
        public CCLIAnimationPathManager()
        {
            m_arrPath = new System.Collections.ArrayList();
        }
        // 构造函数（绑定原生路径存储）
        public unsafe CCLIAnimationPathManager(CAniPathManager* pPathManager) : this()
        {
            m_pPathManager = pPathManager;
        }

        // 添加路径
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddPath(CCLIAnimationPath path)
        {
            // Only the pointer constructor sets this, so the parameterless constructor or a prior
            // ClearData makes every addition fail.
            if (m_pPathManager == null)
                return false;
            if (path == null)
                return false;
            CAniPath* nativePath = m_pPathManager->addNewData();
            if (nativePath != null)
            {
                // A failed native allocation leaves the list unchanged.
                m_arrPath.Add(path);
                path.SetPath(nativePath);
                return true;
            }
            return false;
        }
        // 清理
        public unsafe void ClearData()
        {
            m_pPathManager = null;
            if (m_arrPath != null)
            {
                for (int i = 0; i < m_arrPath.Count; i++)
                    ((CCLIAnimationPath)m_arrPath[i]).ClearData();
                m_arrPath.Clear();
            }
        }
        // 获取路径
        public System.Collections.ArrayList GetPaths()
        {
            return m_arrPath;
        }
        // 获取路径数量
        public int GetPathCount()
        {
            return m_arrPath.Count;
        }
        // 获取路径
        public CCLIAnimationPath GetPath(int iPathID)
        {
            // 目标路径
            CCLIAnimationPath pPath = null;
            int iPathCount = m_arrPath.Count;
            for (int i = 0; i < iPathCount; i++)
            {
                CCLIAnimationPath path = (CCLIAnimationPath)m_arrPath[i];
                // With duplicate IDs the earliest added wrapper wins, and no match returns null.
                if (path != null && path.GetID() == iPathID)
                {
                    pPath = path;
                    break;
                }
            }
            return pPath;
        }
    }
}
