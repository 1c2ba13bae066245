/*
 * Loads one shared skyball from an asset bundle and scales it to 20000 on each axis. It gives the
 * ball a new material built from the requested shader and sky texture, and keeps the camera it was
 * loaded for. Cleanup destroys these and clears the camera, so the next Load builds a fresh sky.
 */
namespace FENRATRA
{
    using QUALARA;
    using UnityEngine;

    public class Sky_BCS
    {
        public static Camera Cam { get; set; }

        private static Transform m_TF_Skyball = null;
        private static Material m_Mtrl = null;

        public static Transform Load(Transform p_tf, string p_name, string p_shader)
        {
            AssetBundle ab = null;

            // A repeat call returns the existing sky and ignores the new name and shader until
            // Cleanup runs.
            if (null != m_TF_Skyball) return m_TF_Skyball;

            if (null != p_tf)
            {
                Cam = p_tf.GetComponent<Camera>();
            }

            GameObject o = GO_QUALARA.LoadAB_fromResources(
                "BCS/AB/" + Path_QUALARA.PlatformDir + "fx/game/skyball", ref ab);

            if (null == o)
            {
                return null;
            }

            o.name  = "sky";
            o.layer = Sys.Env.Layer.IgnoreRaycast;
            m_TF_Skyball = o.transform;

            m_TF_Skyball.localScale = new Vector3(2e4f, 2e4f, 2e4f);

            // Unload(false) frees the bundle but keeps the loaded object alive.
            ab.Unload(false);

            m_Mtrl = new Material(Shader.Find(p_shader));
            
            m_TF_Skyball.renderer.material = m_Mtrl;
            m_Mtrl.mainTexture = T2D_QUALARA.Load_fromResources_inPkg(
                    "BCS/Texture/fx/Sky/" + p_name);
            
            return m_TF_Skyball;
        }

        public static void Cleanup()
        {
            if (null != m_TF_Skyball)
            {
                GO_QUALARA.Destroy(m_TF_Skyball);
                m_TF_Skyball = null;
            }

            // The material created in Load is destroyed with the sky.
            Object.Destroy(m_Mtrl);
            m_Mtrl = null;

            Cam = null;
        }
    }
}
