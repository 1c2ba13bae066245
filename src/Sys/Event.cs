/*
 * Waits for three readiness signals (main camera, magnifier camera and scene), which can arrive in
 * any order, and calls Main.Init the first time all three are set.
 */
namespace Sys
{
    public class Event : ClassBase
    {
        public void E_onInitCamera_Main()
        {
            m_Ready_CameraMain = true;
            P_checkReady();
        }

        public void E_onInitCamera_Magnifier()
        {
            m_Ready_CameraMag = true;
            P_checkReady();
        }

        public void E_onInitScene()
        {
            m_Ready_Scene = true;
            P_checkReady();
        }

        void P_checkReady()
        {
            if (!m_Ready_CameraMain) return;
            if (!m_Ready_CameraMag) return;
            if (!m_Ready_Scene) return;

            // m_Succ limits Init to one call. The flags are never cleared, so any later signal
            // stops here.
            if (m_Succ) return;
            m_Succ = true;

            Main.Init();
        }

        bool m_Ready_CameraMain;
        bool m_Ready_CameraMag;
        bool m_Ready_Scene;

        bool m_Succ;
    }
}
