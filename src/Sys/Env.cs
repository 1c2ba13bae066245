/*
 * Keeps program-wide static state: the Cameras object and the iMain instance set by Construct, a
 * registry of named init steps that calls Main.Init once the last pending step finishes, and
 * cached layer indices. Construct must run before the final Initializer.Remove, or m_Main is still
 * null at that point and Init is skipped. Reset clears only the init registry, so Cam and Main
 * keep their values.
 */
using UnityEngine;

namespace Sys
{
    public class Env
    {
        public static Cameras Cam { get { return m_Camera; } }
        public static iMain Main { get { return m_Main; } }

        /// <summary>
        /// Layer indices are resolved first, then Cameras is created and initialized with the
        /// callback, and Main is assigned last, so Main still holds its previous value (null on the
        /// first call) while Cameras.Init runs.
        /// </summary>
        public static void Construct(iMain p_val, Cameras.Delegate.D_Create p_cb)
        {
            Layer.Init();
            m_Camera = new Cameras();
            m_Camera.Init(p_cb);
            m_Main = p_val;
        }

        public static void Reset()
        {
            Initializer.Reset();
        }

        public class Initializer
        {
            /// <summary>
            /// Names of steps registered with Add that have not yet been passed to Remove.
            /// </summary>
            static System.Collections.Generic.Dictionary<string, bool> m_Dict_Need = new System.Collections.Generic.Dictionary<string, bool>();
            static System.Collections.Generic.List<string> m_List_OK = new System.Collections.Generic.List<string>();

            public static void Add(string p_name)
            {
                if (m_Dict_Need.ContainsKey(p_name))
                {
                    Debug.LogError("duplicate init: \"" + p_name + "\"");
                    return;
                }
                m_Dict_Need.Add(p_name, false);
            }

            /// <summary>
            /// Moves a pending name to the finished list. For example, after Add("a") and Add("b"),
            /// Remove("a") leaves one name pending and returns, while Remove("b") empties the set
            /// and calls Main.Init. A finished name can be added again, so a later cycle can call
            /// Init again.
            /// </summary>
            public static void Remove(string p_name)
            {
                if (!m_Dict_Need.ContainsKey(p_name))
                {
                    Debug.LogError("unknown init: \"" + p_name + "\"");
                    return;
                }

                m_List_OK.Add(p_name);
                m_Dict_Need.Remove(p_name);
                if (m_Dict_Need.Count > 0)
                {
                    return;
                }

                if (Env.m_Main != null)
                {
                    Env.m_Main.Init();
                }
            }

            public static void Reset()
            {
                m_Dict_Need.Clear();
                m_List_OK.Clear();
            }
        }

        public class Layer
        {
            static int m_Default;
            static int m_TransparentFX;
            static int m_IgnoreRaycast;
            static int m_UI;
            static int m_RoleUI;
            static int m_Comm_1;
            static int m_Comm_2;
            static int m_Comm_3;
            static int m_Comm_4;
            static int m_Font;
            static int m_GRT;
            static int m_Magnifier;

            public static int Default { get { return m_Default; } }
            public static int TransparentFX { get { return m_TransparentFX; } }
            public static int IgnoreRaycast { get { return m_IgnoreRaycast; } }
            /// <summary>
            /// Fixed layer numbers that are not looked up by name.
            /// </summary>
            public static int Unamed4 { get { return 3; } }
            public static int Unamed6 { get { return 6; } }
            public static int Comm_1 { get { return m_Comm_1; } }
            public static int Comm_2 { get { return m_Comm_2; } }
            public static int Comm_3 { get { return m_Comm_3; } }
            public static int Comm_4 { get { return m_Comm_4; } }
            public static int UI { get { return m_UI; } }
            public static int RoleUI { get { return m_RoleUI; } }
            public static int Font { get { return m_Font; } }
            public static int GRT { get { return m_GRT; } }
            public static int Magnifier { get { return m_Magnifier; } }

            /// <summary>
            /// NameToLayer returns -1 for a name missing from the project's layer settings, so any
            /// such layer is cached as -1.
            /// </summary>
            public static void Init()
            {
                m_Default = LayerMask.NameToLayer("Default");
                m_UI = LayerMask.NameToLayer("UI");
                m_RoleUI = LayerMask.NameToLayer("RoleUI");
                m_TransparentFX = LayerMask.NameToLayer("TransparentFX");
                m_IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast");

                m_Comm_1 = LayerMask.NameToLayer("Layer_Comm_1");
                m_Comm_2 = LayerMask.NameToLayer("Layer_Comm_2");
                m_Comm_3 = LayerMask.NameToLayer("Layer_Comm_3");
                m_Comm_4 = LayerMask.NameToLayer("Layer_Comm_4");

                m_Font = LayerMask.NameToLayer("Layer_Font");
                m_GRT = LayerMask.NameToLayer("Layer_GRT");
                m_Magnifier = LayerMask.NameToLayer("Layer_Magnifier");
            }
        }

        private static Cameras m_Camera;
        private static iMain m_Main;
    }
}
