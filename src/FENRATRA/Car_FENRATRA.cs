/*
 * Builds the race cars and roadside NPC obstacles for a stage, and tears them down again. Config
 * comes in first: P_loadConfig fills the string lists from XML, and loadConfig(AiCarData[]) stores
 * the AI entries and creates the shared materials. loadData then makes one car per AI entry plus
 * the user car last. Each car's model is loaded from an asset bundle and walked node by node by
 * E_Node_Car, which sorts nodes into wheels, colliders, locators, lights and meshes to bake or
 * combine. Obstacles are built under /NPC by P_loadNPC and Load_NPC, then gathered into
 * Ary_Obstacle. Term and P_Unload_Obstacle release the objects and bundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUALARA;

namespace FENRATRA
{
    /// <summary>
    /// One instance sits on each car root and on each OC_ obstacle root. Instance fields hold that
    /// model's sorted nodes, while the static fields hold the arrays for the whole race.
    /// </summary>
    public class Car_FENRATRA : MonoBehaviour
    {
        public class Delegate
        {
            public delegate void D_EnterCollision(Car_FENRATRA p_tgt);
            public delegate void D_ExitCollision();
        }

        /// <summary>
        /// P_loadConfig fills the three string lists, and loadConfig(AiCarData[]) replaces List_AI.
        /// The count of List_AI sets how many AI cars loadData builds and where the user car goes.
        /// Reset clears only the string lists.
        /// </summary>
        public class LoadInfo
        {
            public static List<string> List_CarModel = new List<string>();
            public static List<string> List_CarSP    = new List<string>();
            public static List<string> List_CarParam = new List<string>();
            public static List<Value_BCS.AiCarData> List_AI = new List<Value_BCS.AiCarData>();
        }

        /// <summary>
        /// initWheel fills these. Cont_ is the w_ node, TF_ is that node's first child, and Radius_
        /// is the radius of the sphere collider found or added. Only the first node that matches
        /// each side is kept. checkWheelStatic can later null the TF_ entries while Cont_ and
        /// Radius_ stay set.
        /// </summary>
        public class CarWheel
        {
            public Transform Cont_Front { get; set; }
            public Transform Cont_Rear  { get; set; }
            public Transform Cont_Left  { get; set; }
            public Transform Cont_Right { get; set; }
            public Transform TF_Front { get; set; }
            public Transform TF_Rear  { get; set; }
            public Transform TF_Left  { get; set; }
            public Transform TF_Right { get; set; }
            public float     Radius_Front { get; set; }
            public float     Radius_Rear  { get; set; }
            public float     Radius_Left  { get; set; }
            public float     Radius_Right { get; set; }
        }  // public class CarWheel

        /// <summary>
        /// The material and transforms are static, so every CarLight instance shares one set. Term
        /// on any instance clears them for all, and the last car to run Init owns them.
        /// </summary>
        public class CarLight
        {
            public static Material Mtrl_Light           { get; set; }
            public static Transform TF_Light_Rear       { get; set; }
            public static Transform TF_Light_Rear_Left  { get; set; }
            public static Transform TF_Light_Rear_Right { get; set; }

            public void Init(Transform p_tf)
            {
                // The name is matched by substring after lowercasing. For example
                // "light_rear_left" contains "_rear" and "_left", so it becomes
                // TF_Light_Rear_Left. A rear name with neither side goes to TF_Light_Rear.
                // Mtrl_Light captures the first rear node's own material before it is replaced
                // below.
                string name_lc = p_tf.name.ToLower();
                if (-1 != name_lc.IndexOf("_rear")) {
                    if (null == Mtrl_Light) {
                        Mtrl_Light = p_tf.renderer.sharedMaterial;
                    }
                    if (-1 != name_lc.IndexOf("_left")) {
                        TF_Light_Rear_Left = p_tf;
                    } else if (-1 != name_lc.IndexOf("_right")) {
                        TF_Light_Rear_Right = p_tf;
                    } else {
                        TF_Light_Rear = p_tf;
                    }
                }

                // Every light node that has a renderer is switched to the shared brake-light
                // material, whether or not it is a rear light.
                if(null != p_tf.renderer) {
                    p_tf.renderer.sharedMaterial = m_Mtrl_BreakLight;
                }
            }

            public void Term()
            {
                Mtrl_Light = null;
                TF_Light_Rear = null;
                TF_Light_Rear_Left = null;
                TF_Light_Rear_Right = null;
            }

            /// <summary>
            /// Called with the camera each frame. It pulses the light material and turns each rear
            /// light toward the camera. A null camera does nothing at all, not even the pulse.
            /// </summary>
            public void Framemove(Camera p_cam)
            {
                if ( null == p_cam ) {
                    return;
                }

                // Falls back to the brake-light material when no rear node supplied one. This
                // needs initMtrl to have run, or the material stays null and the pulse is skipped.
                if(null == Mtrl_Light) {
                    Mtrl_Light = m_Mtrl_BreakLight;
                }

                if(null != Mtrl_Light) {
                    // Sin gives -1..1, so shin spans 0..1 with a period of π seconds. At Time.time
                    // 0, shin is 0.5. At about 0.785 s, sin(1.57) is 1, so shin reaches 1.
                    float shin = ( Mathf.Sin(Time.time * 2) + 1 ) / 2;
                    Mtrl_Light.SetFloat("_Shininess", shin);
                }

                Transform[] ary_tf = new Transform[] { TF_Light_Rear, TF_Light_Rear_Left, TF_Light_Rear_Right };
                Vector3 v;
                for ( int i=0 ; i<ary_tf.Length ; ++i ) {
                    if ( null == ary_tf[i] ) {
                        continue;
                    }
                    // LookAt aims the light at the camera, then local X is pinned to 90. Only the
                    // other two angles follow the camera.
                    ary_tf[i].LookAt(p_cam.transform);
                    v = ary_tf[i].localEulerAngles;
                    v.x = 90;
                    ary_tf[i].localEulerAngles = v;
                }
            }
        }  // public class CarLight

        /// <summary>
        /// Unknown is m_DispType's starting value, so the first set to Origin or Combined is never
        /// skipped by the equality check.
        /// </summary>
        public enum DispType
        {
            Unknown, Origin, Combined
        }  // public enum DispType

        /// <summary>
        /// Set by P_Init_Move or P_Init_Move_NPC for cars. For obstacles, loadData overwrites it
        /// with the CarMove of the last child under the OC_ node.
        /// </summary>
        private CarMove_FENRATRA m_CM ;
        private CarCollision_FENRATRA m_CC ;
        public CarWheel CW {
            get{ return m_CW; }
        }
        public CarMove_FENRATRA CM {
            get{ return m_CM; }
        }
        public CarCollision_FENRATRA CC {
            get{ return m_CC; }
        }
        /// <summary>
        /// P_Load_Prefab sets this to Route_FENRATRA.Default.
        /// </summary>
        public Route_FENRATRA    Route            ;
        public CarStartPosition_FENRATRA CarStartPosition;
        public GameObject   Model;
        /// <summary>
        /// Collision set that P_Init_Collider registers collider nodes into. For race cars it is
        /// the same object as m_CC, because P_Load_Prefab passes cr.CC to Init.
        /// </summary>
        private CarCollision_FENRATRA m_Cldr;

        private CarWheel m_CW = new CarWheel();
        private CarLight m_Light = new CarLight();
        private DispType m_DispType;
        private Renderer m_Rend_Combined;
        /// <summary>
        /// Holds meshes baked from skinned nodes during Init only. Init clears it and sets it to
        /// null once the combined mesh is built.
        /// </summary>
        private List<Mesh> m_List_Baked = new List<Mesh>();
        private List<Transform> m_List_Comb = new List<Transform>();  // combined
        private List<Transform> m_List_Skin = new List<Transform>();
        public DispType dispType {
            get { return m_DispType; }
            // Any value other than Combined, including Unknown, shows the separate renderers.
            // Setting the current value again returns before touching any renderer.
            set {
                if ( value == m_DispType ) {
                    return;
                }
                m_DispType = value;
                bool combined ;
                bool origin ;
                if ( value == DispType.Combined ) {
                    combined = true;
                    origin = false;
                } else {
                    combined = false;
                    origin = true;
                }
                if ( null != m_Rend_Combined ) {
                    m_Rend_Combined.enabled = combined;
                }
                int i;
                for ( i=0 ; i<m_List_Comb.Count ; ++i ) {
                    // Each listed node's renderer is set opposite to the combined renderer, so
                    // exactly one representation is drawn.
                    m_List_Comb[i].renderer.enabled = origin;
                }
                for ( i=0 ; i<m_List_Skin.Count ; ++i ) {
                    m_List_Skin[i].renderer.enabled = origin;
                }
            }
        }

        /// <summary>
        /// Slots 0..N-1 hold AI cars and slot N holds the user car, where N is List_AI.Count.
        /// Retire nulls a slot when its car leaves.
        /// </summary>
        private static Car_FENRATRA[] m_Ary_Cars = null;
        public  static Car_FENRATRA[] Ary_Cars {
            get { return m_Ary_Cars; }
        }

        private static Car_FENRATRA m_User = null;
        public  static Car_FENRATRA User {
            get { return m_User; }
        }

        /// <summary>
        /// Sized obstacle_Extra by P_loadNPC. Entries are filled only on its tutorial path;
        /// otherwise they stay null.
        /// </summary>
        public  static CarMove_FENRATRA[] Ary_Obstacle_Extra;

        private static Car_FENRATRA[] m_Ary_Obstacle = null;
        public  static Car_FENRATRA[] Ary_Obstacle {
            get { return m_Ary_Obstacle; }
        }

        /// <summary>
        /// Read by P_Init_CarPos with keys "CSP_" plus the one-based car index, such as "CSP_1".
        /// </summary>
        private static Dictionary<string, CarStartPosition_FENRATRA> m_Dict_CSP = new Dictionary<string, CarStartPosition_FENRATRA>();
        public static Dictionary<string, CarStartPosition_FENRATRA> Dict_CSP {
            get { return m_Dict_CSP; }
        }

        private const string Pattern_Front = "front_";
        private const string Pattern_Rear  = "rear_";
        private const string Pattern_Left  = "l";
        private const string Pattern_Right = "r";

        /// <summary>
        /// Compared with the first underscore-separated part of a lowercased node name in
        /// E_Node_Car and E_Node_NPC.
        /// </summary>
        private const string Prefix_Collider = "collider";
        private const string Prefix_Light    = "light";
        private const string Prefix_Locator  = "locator";
        private const string Prefix_Wheel    = "wheel";
        private const string Prefix_Visible  = "character";

        /// <summary>
        /// loadData overwrites this with the AI count, so the user's index always follows the AI
        /// cars.
        /// </summary>
        private static int UserCar = 5;
        /// <summary>
        /// Number of NPCs kept at the end of the list in tutorial mode and placed later by
        /// loadExtraNPC.
        /// </summary>
        private static int obstacle_Extra = 2;
        /// <summary>
        /// These are parallel arrays indexed by car or NPC index: the bundle, its instantiated
        /// root, and the model name. P_LoadAB uses the name array to reuse an already loaded
        /// bundle.
        /// </summary>
        private static AssetBundle[] m_Ary_AB_Car;
        private static GameObject[]  m_Ary_GO_Car;
        private static string[]      m_Ary_Filename_Car;
        private static AssetBundle[] m_Ary_AB_Obstacle;
        private static GameObject[]  m_Ary_GO_Obstacle;
        private static string[]      m_Ary_Filename_Obstacle;
        private static AssetBundle[] m_Ary_AB_Obstacle_Extra;
        private static GameObject[] m_Ary_GO_Obstacle_Extra;
        private static string[] m_Ary_Filename_Obstacle_Extra;


        private static Material m_Mtrl_BreakLight;
        private static Material m_Mtrl_Shadow;

        /// <summary>
        /// loadConfig(string) only appends, so calling this first keeps a reload from duplicating
        /// entries. List_AI is left alone.
        /// </summary>
        public static void Reset()
        {
            LoadInfo.List_CarModel.Clear();
            LoadInfo.List_CarParam.Clear();
            LoadInfo.List_CarSP.Clear();
        }

        /// <summary>
        /// Sets up one car model in order. It clears the shared light references, then walks every
        /// node through E_Node_Car. Next it bakes the skinned nodes and merges the combine list
        /// with the baked meshes into one hidden renderer. After that it adds a tail node beside
        /// each wheel and drops wheel references for static-wheel models.
        /// </summary>
        public void Init(GameObject p_go, CarCollision_FENRATRA p_cldr)
        {
            m_Cldr = p_cldr;
            Model = p_go;

            // Runs before the walk so rear-light references from a previously set up car are not
            // kept alongside this model's.
            m_Light.Term();
            QUALARA.GO_QUALARA.Traversal_TF(p_go.transform, E_Node_Car, p_go.name);

            int i;
            Mesh mesh;
            Material mtrl = null;
            for ( i=0 ; i<m_List_Skin.Count ; ++i ) {
                mesh = P_Bake(m_List_Skin[i]);
                if (null != m_List_Baked) {
                    m_List_Baked.Add(mesh);
                }
                // The first skinned node's material is used for the whole combined mesh. With no
                // skinned nodes it stays null.
                if (null == mtrl) {
                    mtrl = m_List_Skin[i].renderer.sharedMaterial;
                }
            }
            m_Rend_Combined = P_Combine(m_List_Comb, p_go.transform, mtrl, m_List_Baked);
            if ( null != m_Rend_Combined ) {
                // Starts hidden while m_DispType is still Unknown, so the separate renderers show
                // until dispType is set to Combined.
                m_Rend_Combined.enabled = false;
            }
            m_List_Baked.Clear();
            m_List_Baked = null;

            Transform[] ary_tf = new Transform[] { m_CW.TF_Front, m_CW.TF_Rear, m_CW.TF_Left, m_CW.TF_Right };
            string last;
            string sTail = "";
            Transform tail;
            for(i=0 ; i<ary_tf.Length ; ++i) {
                if ( null == ary_tf[i] ) {
                    continue;
                }
                // For example, a wheel child named "wheel_front" gives last "front". A
                // "tail_front" node is then created under the same parent, at the wheel's local
                // position with zero rotation.
                string[] ary = ary_tf[i].name.Split(new char[]{'_'});
                if ( ary.Length > 0 ) {
                    last = ary[ary.Length-1];
                } else {
                    last = "";
                }
                tail = QUALARA.GO_QUALARA.New("tail_"+last, ary_tf[i].parent);
                tail.localEulerAngles = Vector3.zero;
                tail.localPosition = ary_tf[i].localPosition;
                if ( sTail.Length > 0 ) sTail += ", ";
                sTail += tail.name;
            }

            // Runs after the tails are made, so tail nodes exist even for models whose wheel
            // references are cleared here.
            checkWheelStatic(Model.name, m_CW);
        }

        #region Combine Mesh & Material ; Material 相同的情況下可以最佳化成同一個 DrawCall
        /*
         * 這個方法會把相同 Material 的 MeshRenderer 扣除掉 SkinnedMeshRenderer
         * 有TF:wheel => 還原 wheel 到原本的父節點，其他的 Mesh 會做 Matrix Transform
         * p_list_mesh 是 BakeMesh 的 Mesh Sharing
         * MeshRenderer(這個方法產生的) 會 return 回來
         */
        public MeshRenderer P_Combine(List<Transform> p_list_tf, Transform p_parent, Material p_mtrl, List<Mesh> p_list_mesh )
        {
            // The combine array holds one slot per transform followed by one per baked mesh, so
            // baked meshes start at index p_list_tf.Count.
            int i ;
            // Stays 0 until a transform with a nonzero layer is met. The first nonzero layer found
            // becomes the layer of the combined object.
            int layer = 0;
            // 上面對應 Mesh (註: 這是 Sharing，已經 BakeMesh，非 Instantiate 的，不需 Unload，也不影響原來的)
            // 下面對應 NPC 身上的 Mesh
            var combsAry   = new CombineInstance[p_list_tf.Count + p_list_mesh.Count];
            var comb       = new CombineInstance();
            Transform       tf     ; // working
            GameObject      goComb ; // combined
            MeshRenderer    mr     ; // combined
            MeshFilter      mf_Comb; // combined
            // Records each wheel controller's original parent so it can be restored after
            // combining. Each _wheel_ mesh needs a distinct parent, since Dictionary.Add rejects a
            // repeated key.
            var dctReloc = new Dictionary<Transform, Transform>();
            for (i=0 ; i<p_list_tf.Count ; ++i) {
                tf = p_list_tf[i];
                if ( 0 == layer ) {
                    layer = tf.gameObject.layer;
                }

                comb = new CombineInstance();
                comb.mesh = GO_QUALARA.getMesh(tf);
                var matrix = Matrix4x4.identity ;
                if ( tf.name.IndexOf( "_wheel_" ) != -1 ) {  // 車輪放原位
                    // The controller is moved under p_parent so its localPosition is measured in
                    // that space. The axes are swapped to (x, -z, y) to match the combined node's
                    // -90° X rotation. For example, local (1, 2, 3) becomes column (1, -3, 2), and
                    // that rotation maps it back to (1, 2, 3).
                    dctReloc.Add(tf.parent, tf.parent.parent);
                    tf.parent.parent = p_parent;
                    Vector4 v = tf.parent.localPosition;
                    Vector4 fin ;
                    fin.x = v.x;
                    fin.y = - v.z;
                    fin.z = v.y;
                    fin.w = v.w;
                    matrix.SetColumn(3, fin);
                }
                // Only the node's local scale is put on the diagonal; its rotation is not
                // included. Meshes without _wheel_ in the name get no translation.
                matrix.m00 = tf.localScale.x;
                matrix.m11 = tf.localScale.y;
                matrix.m22 = tf.localScale.z;
                comb.transform = matrix;
                combsAry[i] = comb;

            }
            for(i=0 ; i<p_list_mesh.Count ; ++i) {
                comb = new CombineInstance();
                comb.mesh = p_list_mesh[i];
                // Baked meshes enter as they are, with no transform.
                comb.transform = Matrix4x4.identity ;
                combsAry[p_list_tf.Count+i] = comb;
            }
            tf = GO_QUALARA.New(p_parent.name + "_combined", p_parent);
            // This -90° X rotation is what the axis swap above relies on.
            tf.localEulerAngles = new Vector3(-90,0,0);
            tf.localPosition    = Vector3.zero;
            tf.localScale       = Vector3.one;
            goComb = tf.gameObject;
            goComb.layer            = layer ;
            mr = goComb.AddComponent<MeshRenderer>();
            mf_Comb = goComb.AddComponent<MeshFilter>();
            mr.sharedMaterial = p_mtrl ;
            mf_Comb.mesh = new Mesh();
            // Called with the default arguments, CombineMeshes merges all parts into a single
            // submesh, so the one material covers everything.
            mf_Comb.mesh.CombineMeshes(combsAry) ;
            // Runs after every position has been read, so no wheel offset is taken from the
            // temporary parent.
            foreach(var kvp in dctReloc) {
                // 還原主控制器的位置
                kvp.Key.parent = kvp.Value;
            }
            return mr;
        }  // public MeshRenderer P_Combine( List<Transform> p_list_tf, Transform p_parent, Material p_mtrl, List<Mesh> p_list_mesh )
        #endregion

        #region Bake Mesh for NPC
        /// <summary>
        /// Returns a new mesh baked from the node's SkinnedMeshRenderer. It returns null when the
        /// node has none or when baking throws, since the exception is swallowed.
        /// </summary>
        public Mesh P_Bake(Transform p_tf)
        {
            Mesh mesh = null;
            try {
                SkinnedMeshRenderer smr = p_tf.gameObject.GetComponent<SkinnedMeshRenderer>();
                if (null != smr) {
                    mesh = new Mesh();
                    smr.BakeMesh(mesh);
                }
            } catch (System.Exception ie) {
            }
            return mesh;
        }
        #endregion

        #region Check static wheel
        /// <summary>
        /// Compares the model name exactly and case-sensitively with the configured list. A null
        /// list means no model is static. Only the TF_ wheel children are cleared.
        /// </summary>
        public static void checkWheelStatic(string p_name, CarWheel p_cw)
        {
            if ( null == GameCfg_FENRATRA.Car.Ary_WheelStatic ) {
                return;
            }
            for ( int i=0 ; i<GameCfg_FENRATRA.Car.Ary_WheelStatic.Length ; ++i ) {
                if ( p_name == GameCfg_FENRATRA.Car.Ary_WheelStatic[i] ) {
                    p_cw.TF_Front = null;
                    p_cw.TF_Rear  = null;
                    p_cw.TF_Left  = null;
                    p_cw.TF_Right = null;
                    break;
                }
            }
        }
        #endregion

        #region Init Wheel
        /// <summary>
        /// Only acts on nodes whose lowercase name starts with "w_". For example, "W_Front_A"
        /// matches and is stored as the front wheel. Side checks run in the order front, rear,
        /// left, right, so a name with both "_front" and "_left" counts as front. A node with no
        /// children is still recorded, with a null TF_ and a radius of 0.
        /// </summary>
        public static void initWheel(Transform p_tf, CarWheel p_cw)
        {
            string sNameLc = p_tf.name.ToLower();
            int iStart = sNameLc.IndexOf("w_");

            if ( 0 == iStart ) {
                float radius;
                Transform tfWheel = null;
                radius = 0;
                SphereCollider sc = null;
                foreach(Transform tf in p_tf) {
                    tfWheel = tf;
                    break;
                }
                if ( null != tfWheel) {
                    try {
                        // The collider is looked for on the controller. When none is there, one is
                        // added to the first child instead.
                        sc = p_tf.GetComponent<SphereCollider>();
                    } catch (System.Exception ie) {

                    }

                    if ( null == sc ) {
                        sc = tfWheel.gameObject.AddComponent<SphereCollider>();
                    }
                    if ( null != sc ) {
                        // The collider only supplies the radius and is then disabled, so it takes
                        // no part in physics.
                        radius = sc.radius;
                        sc.enabled = false;
                    }
                }

                if ( -1 != sNameLc.IndexOf( "_front" ) ) {
                    if ( null == p_cw.TF_Front ) {
                        p_cw.TF_Front = tfWheel;
                        p_cw.Cont_Front = p_tf;
                        p_cw.Radius_Front = radius;
                    }
                } else if ( -1 != sNameLc.IndexOf("_rear") ) {
                    if ( null == p_cw.TF_Rear ) {
                        p_cw.TF_Rear = tfWheel;
                        p_cw.Cont_Rear = p_tf;
                        p_cw.Radius_Rear = radius;
                    }
                } else if ( -1 != sNameLc.IndexOf("_left") ) {
                    if ( null == p_cw.TF_Left ) {
                        p_cw.TF_Left = tfWheel;
                        p_cw.Cont_Left = p_tf;
                        p_cw.Radius_Left = radius;
                    }
                } else if ( -1 != sNameLc.IndexOf("_right") ) {
                    if ( null == p_cw.TF_Right ) {
                        p_cw.TF_Right = tfWheel;
                        p_cw.Cont_Right = p_tf;
                        p_cw.Radius_Right = radius;
                    }
                }
            }
        }  // public static void initWheel(Transform p_tf, CarWheel p_cw)
        #endregion

        #region Conventional
        /// <summary>
        /// Traversal callback for a car model; it returns true on every path. The lowercased name
        /// is split on '_'. "character_body" has 2 parts and goes to the skin list.
        /// "character_semi_x" is also skin. "character_x_shadow" gets the shadow material and is
        /// neither baked nor combined. "character_x_light1" or "character_x_spot" is a lamp, hidden
        /// later. Other character names with 3 or more parts go to the combine list.
        /// </summary>
        private bool E_Node_Car(Transform p_tf, object p_ud)
        {
            string modelName = p_ud as string;

            string name_lc = p_tf.name.ToLower();
            string[] parts = name_lc.Split( new char[]{'_'} );
            bool box = true;
            bool skin = false;
            bool lamp = false;
            if ( 3 == parts.Length ) {
                if ( parts[2].IndexOf(Prefix_Light) == 0 || "spot" == parts[2] ) {
                    lamp = true;
                }
            }
            switch (parts[0]) {
                case Prefix_Visible:
                    if ( lamp ) {
                        break;
                    }
                    switch (parts.Length) {
                        case 2:
                            skin = true;
                            break;
                        case 3:
                            if ( "semi" == parts[1] ) {
                                skin = true;
                                break;
                            } else if ( "shadow" == parts[2] ) {
                                p_tf.renderer.material = m_Mtrl_Shadow;
                                box = false;
                                break;
                            }
                            break;
                    }
                    if ( skin ) {
                        m_List_Skin.Add(p_tf);
                    } else if (box) {
                        m_List_Comb.Add(p_tf);
                    }
                    break;
            }

            // Single-part names stop here. "shadow" is hidden, and names starting "bip" or "bone"
            // pass quietly. Any other name without "group" is logged as unknown.
            if ( 1 == parts.Length ) {
                if ( "shadow" == name_lc ) {
                    p_tf.renderer.enabled = false;
                } else {
                    if ( 0 == name_lc.IndexOf( "bip" ) ) {
                        return true;
                    }
                    if ( 0 == name_lc.IndexOf( "bone" ) ) {
                        return true;
                    }
                    if ( -1 == name_lc.IndexOf( "group" ) ) {
                        Debug_BCS.LogWarning("Unknown car node: "+p_tf.name);
                    }
                }
                return true;
            }

            // wheel 位置不會在下面判斷到
            initWheel(p_tf, m_CW);

            // Wheel nodes start with "w", which none of these cases match, so initWheel above is
            // all they get.
            switch(parts[0]) {
                case Prefix_Collider:
                    // Collider nodes are hidden but stay active, then are registered by side.
                    P_Hide(p_tf);
                    P_Init_Collider(p_tf);
                    break;

                case Prefix_Locator:
                    P_Hide(p_tf);
                    break;

                case Prefix_Wheel:
                    break;

                case Prefix_Light:
                    m_Light.Init(p_tf);
                    break;

                case Prefix_Visible:
                    if ( lamp ) {  // 要做為特效
                        P_SpotLight(p_tf);
                        break;
                    }
                    // box is false only in the shadow case, so skinned and combined character
                    // nodes both get their UVs adjusted.
                    if ( null != p_tf.renderer && box ) {
                        GRT_Car_BCS.AdjustUV(p_tf, modelName);
                    }
                    break;
            }
            return true;
        }  // private bool E_Node_Car(Transform p_tf, object p_ud)

        /// <summary>
        /// Traversal callback for an NPC model; p_ud is the Car_FENRATRA from Load_NPC. A
        /// "lowpoly_x" node's renderer becomes the combined renderer. "x_01" to "x_03", three-part
        /// "wheel_a_b" and five-part names with "wheel" third go to the skin list, which dispType
        /// toggles. NPC nodes are not baked or combined here.
        /// </summary>
        private static bool E_Node_NPC(Transform p_tf, object p_ud)
        {
            Car_FENRATRA car = p_ud as Car_FENRATRA;

            bool box = false;
            bool wheel = false;
            string name_lc = p_tf.name.ToLower();
            string[] parts = name_lc.Split( new char[]{'_'} );
            switch ( parts.Length ) {
                case 2:
                    if ( "lowpoly" == parts[0] ) {
                        if ( null != car ) {
                            car.m_Rend_Combined = p_tf.renderer;
                        }
                    } else {
                        switch (parts[1]) {
                            case "01":
                            case "02":
                            case "03":
                                box = true;
                                break;
                        }
                    }
                    break;

                case 3:
                    if ( Prefix_Wheel == parts[0] ) {
                        box = true;
                        wheel = true;
                    }
                    break;

                case 5:
                    if ( Prefix_Wheel == parts[2] ) {
                        box = true;
                    }
                    break;
            }

            if ( box && null != car ) {
                car.m_List_Skin.Add(p_tf);
            }

            if ( null != p_tf.renderer ) {
                // car.CM is set by P_Init_Move_NPC before the traversal, and its name is the model
                // name set in Load_NPC, such as "npc003". Only three-part wheel nodes pass wheel
                // as true.
                GRT_NPC_FENRATRA.AdjustUV(p_tf, car.CM.name, wheel);
            }

            return true;
        }  // private static bool E_Node_NPC(Transform p_tf, object p_ud)

        /// <summary>
        /// Deactivates the lamp node first, so it is gone even when the renderer step throws. A
        /// node without a Renderer ends in a NullReferenceException that is caught.
        /// </summary>
        private void P_SpotLight(Transform p_tf)
        {
            try {
                p_tf.gameObject.SetActive(false);
                Renderer renderer = p_tf.GetComponent<Renderer>();
                renderer.enabled = false;
            } catch ( System.Exception ie ) {

            }
        }  // private void P_SpotLight(Transform p_tf)

        /// <summary>
        /// Only the renderer is disabled. The node stays active, so its transform can still be used
        /// as a collider or locator.
        /// </summary>
        private void P_Hide(Transform p_tf)
        {
            try {
                Renderer renderer = p_tf.GetComponent<Renderer>();
                renderer.enabled = false;
            } catch ( System.Exception ie ) {

            }
        }

        private void P_disableCollider(Transform p_tf)
        {
            try {
                Collider colider = p_tf.GetComponent<Collider>();
                colider.enabled = false;
            } catch ( System.Exception ie ) {

            }
        }

        /// <summary>
        /// Loads the XML for p_id from Resources, steps two levels down, and hands each child to
        /// P_loadConfig. Entries are appended, so call Reset first to avoid duplicates.
        /// </summary>
        public static void loadConfig(string p_id)
        {
            QUALARA.iXmlNode_QUALARA xn = new QUALARA.XmlReader_QUALARA().Load_FromResources("FENRATRA/Config/Common/Car/" + p_id);
            xn = xn.children().children();
            xn.traversalChildren(P_loadConfig, null);
        }

        /// <summary>
        /// Each call creates new materials. E_Node_Car and CarLight hand out the results, so this
        /// must run before cars are built, or those nodes get a null material.
        /// </summary>
        public static void initMtrl()
        {
            m_Mtrl_BreakLight = new Material(Shader.Find("FENRATRA/BreakLight"));
            m_Mtrl_BreakLight.mainTexture = QUALARA.T2D_QUALARA.Load_fromResources_inPkg("FENRATRA/Texture/fx/car/lamp_brake");

            m_Mtrl_Shadow = new Material(Shader.Find("FENRATRA/Shadow"));
            m_Mtrl_Shadow.mainTexture = QUALARA.T2D_QUALARA.Load_fromResources_inPkg("FENRATRA/Texture/fx/car/character_shadow");
        }

        public static void initMtrl_NPC()
        {
        }

        /// <summary>
        /// Replaces the AI list, initialises the car and NPC UV tables, then creates the materials.
        /// loadData needs this first, because List_AI.Count sets the number of cars.
        /// </summary>
        public static void loadConfig(Value_BCS.AiCarData[] p_ary)
        {
            LoadInfo.List_AI.Clear();
            LoadInfo.List_AI.AddRange(p_ary);
            GRT_Car_BCS.Init(p_ary);
            GRT_Car_BCS.End();
            GRT_NPC_FENRATRA.Init();
            GRT_NPC_FENRATRA.End();
            initMtrl();
        }
        /// <summary>
        /// The element name picks the list. Unknown names are ignored, and true is returned in
        /// every case.
        /// </summary>
        private static bool P_loadConfig(QUALARA.iXmlNode_QUALARA p_xn, string p_name, object p_ud)
        {
            string val = p_xn.text();
            switch ( p_name ) {
                case "model":
                    LoadInfo.List_CarModel.Add(val);
                    break;
                case "sp":
                    LoadInfo.List_CarSP.Add(val);
                    break;
                case "car-param":
                    LoadInfo.List_CarParam.Add(val);
                    break;
            }
            return true;
        }
        #endregion

        #region Adjust Scale
        /// <summary>
        /// Scales the model node, which carries the CarMove, so the Car_ root keeps unit scale. For
        /// example, "cha006" becomes 0.8 on every axis; names not listed keep their current scale.
        /// </summary>
        private static void P_adjustScale(Car_FENRATRA p_car)
        {
            float scale;
            switch (p_car.CM.name) {
                case "cha001":
                case "cha003":
                case "cha005":scale = 0.85f; 
                break;
                case "cha006":
                case "cha007":scale = 0.8f; 
                break;
                case "cha002":
                case "cha004":scale = 0.9f; 
                break;
                default:
                return;      
            }
            p_car.CM.transform.localScale = new Vector3(scale,scale,scale);
        }
        #endregion

        #region Load Data
        /// <summary>
        /// With 3 AI entries, cnt is 4. AI cars fill slots 0 to 2 and the user takes slot 3; the
        /// roots are named Car_1 to Car_4 and use CSP_1 to CSP_4. Obstacles are then rebuilt under
        /// /NPC and collected back from its children.
        /// </summary>
        public static void loadData(Stage_FENRATRA p_stage)
        {
            int i;
            int cnt = LoadInfo.List_AI.Count+1;
            UserCar = LoadInfo.List_AI.Count;
            Car_FENRATRA car;
            Transform tf_cars = GO_QUALARA.Find("/Stage/Cars");
            Transform tf_tgts = GO_QUALARA.Find("/Stage/CarMoveTarget");
            m_Ary_Cars = new Car_FENRATRA[cnt];
            m_Ary_AB_Car = new AssetBundle[cnt];
            m_Ary_GO_Car = new GameObject[cnt];
            m_Ary_Filename_Car = new string[cnt];
            for (i=0 ; i<LoadInfo.List_AI.Count ; ++i ) {
                car = P_Load_AI(p_stage, i, tf_cars, tf_tgts, UserCar);
                m_Ary_Cars[i] = car;
                P_adjustScale(car);
            }
            car = P_Load_User(p_stage, UserCar, tf_cars, tf_tgts, UserCar);
            m_Ary_Cars[UserCar] = car;
            P_adjustScale(car);

            // Retire lowers this count by one for each car removed.
            Game_BCS.Count_Car = cnt ;

            P_loadNPC( p_stage.Obstacle );
            Transform tfObstacle = GO_QUALARA.Find("/NPC");
            List<Transform> listObsTF = new List<Transform>();
            if(null != tfObstacle){
                foreach(Transform tf in tfObstacle) {
                    listObsTF.Add(tf);
                }
            }
            m_Ary_Obstacle = new Car_FENRATRA[listObsTF.Count];
            // Every child of /NPC must carry a Car_FENRATRA, as Load_NPC adds to each OC_ node.
            // m_CM is set once per child of that node, so the last child's CarMove wins.
            for(i=0 ; i<listObsTF.Count ; ++i) {
                car = listObsTF[i].GetComponent<Car_FENRATRA>();
                // Each obstacle gets a fresh collision set, and every child of its OC_ node is
                // registered as an obstacle part.
                car.m_CC = new CarCollision_FENRATRA();
                car.CC.TF = listObsTF[i];
                m_Ary_Obstacle[i] = car;
                foreach(Transform tfo in listObsTF[i].transform) {
                    car.m_CC.Add_Obstacle(tfo);
                    car.m_CM = tfo.GetComponent<CarMove_FENRATRA>();
                    car.m_CM.CC = car.m_CC;
                }
            }
        }  // public static void loadData()

        /// <summary>
        /// Reads from Ary_Obstacle_Extra, which holds objects only after the tutorial path of
        /// P_loadNPC. Lane comes from the user's distance over the ring length, minus a constant.
        /// </summary>
        public static void loadExtraNPC()
        {
            for (int i = 0;  i < Ary_Obstacle_Extra.Length; i++)
            {
                Ary_Obstacle_Extra[i].gameObject.SetActive(true);
                Ary_Obstacle_Extra[i].Lane   = CarMove_FENRATRA.User.m_MP_Car.Distance_All  / Route_FENRATRA.DefaultData.Sampled.RingLength - 0.9828f;
                // Index 0 gets Horizon - 0.1 and every later index gets Horizon + 0.1, so two
                // extras sit on either side of the user.
                Ary_Obstacle_Extra[i].LR     = CarMove_FENRATRA.User.Horizon - (i ==  0 ? 1 : - 1) * 0.1f;
            }
        }
        #endregion

        #region NPC
        /// <summary>
        /// Init_NPC unloads the old obstacle bundles and allocates arrays for p_cnt NPCs. Then /NPC
        /// is created or emptied. If the game mode is out of range or disabled, no NPCs are made,
        /// but the arrays are still allocated.
        /// </summary>
        private static void P_loadNPC(int p_cnt)
        {
            initMtrl_NPC();
            Ary_Obstacle_Extra = new CarMove_FENRATRA[obstacle_Extra];
            Init_NPC( p_cnt, Ary_Obstacle_Extra.Length );
            Transform tf_Obst = GO_QUALARA.Find("/NPC");
            if ( null == tf_Obst ) {
                tf_Obst = GO_QUALARA.New("NPC", null);
            } else {
                GO_QUALARA.destroyChildren(tf_Obst);
            }

            int gm = (int)Game_BCS.GameMode;

            if ( gm < 0 || gm >= GameCfg_FENRATRA.Npc.Config.Ary_Mode.Length ) {
                return;
            }

            if ( !GameCfg_FENRATRA.Npc.Config.Ary_Mode[gm] ) {
                return;
            }

            if (!Tutorial_BCS.isTutorial)
            {
                for (int i = 0; i < p_cnt; i++)
                {
                    Load_NPC(tf_Obst, i, p_cnt, false);
                }
            }
            else
            {
                // For example, with p_cnt 6 and obstacle_Extra 2, indices 0 to 3 load normally.
                // Indices 4 and 5 fill extra slots 0 and 1 and are hidden until loadExtraNPC.
                for (int i = 0; i < p_cnt; i++)
                {
                    if (i < p_cnt - obstacle_Extra ) {
                        Load_NPC(tf_Obst, i, p_cnt, false);
                    }
                    else
                    {
                        Ary_Obstacle_Extra[i - (p_cnt - obstacle_Extra)] = Load_NPC(tf_Obst, i, p_cnt, true);
                        Ary_Obstacle_Extra[i - (p_cnt - obstacle_Extra)].gameObject.SetActive(false);
                    }
                }
            }
        }  // private static void P_loadNPC(int p_cnt)
        #endregion
        #region Load 玩家車輛
        /// <summary>
        /// The order matters. The prefab and Init come first, then the move component, which needs
        /// the model's parent, then the start position. Last, the speed config is chosen by this
        /// entry's AiType.
        /// </summary>
        private static Car_FENRATRA P_Load_AI( Stage_FENRATRA p_stage, int p_idx, Transform p_tf_cars, Transform p_tf_tgts, int p_user )
        {
            Transform tf;
            Car_FENRATRA car = P_Load_Prefab( p_idx, p_tf_cars, out tf );

            CarMove_FENRATRA cm = P_Init_Move( p_idx, tf, car, p_user);
            car.transform.position = P_Init_CarPos(p_stage, p_idx, car, cm);

            CarCfg_FENRATRA cfg = CarCfg_FENRATRA.Load_AI( LoadInfo.List_AI[p_idx].AiType );

            cfg.Apply(cm.Speed_Basic, cm.Speed_Boost);
            cm.Speed_Boost.KeepLimit = GameCfg_FENRATRA.Car.Boost_Time;

            return car;
        }

        /// <summary>
        /// Like P_Load_AI, but it also points the camera rig at the model, records the user car,
        /// and uses the user config. With the BoostLifeTime skill the boost time grows by Skill_Add
        /// percent. For example, Boost_Time 3 and Skill_Add 20 give 3 × 1.2 = 3.6.
        /// </summary>
        private static Car_FENRATRA P_Load_User(Stage_FENRATRA p_stage, int p_idx, Transform p_tf_cars, Transform p_tf_tgts, int p_user )
        {
            Transform tf;
            Car_FENRATRA car = P_Load_Prefab( p_idx, p_tf_cars, out tf );

            CarMove_FENRATRA cm = P_Init_Move( p_idx, tf, car, p_user );
            car.transform.position = P_Init_CarPos(p_stage, p_idx, car, cm);

            GO_QUALARA.Find("/Cameras/CarCameraRig").GetComponent<AutoCam>().Target = tf;
            m_User = car;

            CarCfg_FENRATRA cfg = CarCfg_FENRATRA.Load_User();

            cfg.Apply(cm.Speed_Basic, cm.Speed_Boost);
            DevGUI_Speed_BCS.Value = cm.Speed_Basic.Top * SpeedUnit.SM;
            float times = GameCfg_FENRATRA.Car.Boost_Time;
            if ( Player_BCS.me.Skill_Type == SkillType_BCS.BoostLifeTime) {
                times = times * (1 + Player_BCS.me.Skill_Add * 0.01f);
            }

            cm.Speed_Boost.KeepLimit = times;

            return car;
        }
        #endregion
        #region Misc Loader
        /// <summary>
        /// An index inside the AI list uses that entry's model; any higher index uses the player's
        /// selected character. The model is renamed to its model name, which Init passes on to
        /// AdjustUV and checkWheelStatic.
        /// </summary>
        private static Car_FENRATRA P_Load_Prefab(int p_idx, Transform p_parent, out Transform p_tf)
        {
            string model;
            if ( p_idx < LoadInfo.List_AI.Count ) {
                model = LoadInfo.List_AI[p_idx].Model;
            } else {
                model = Chara_BCS.getArtName_DesignOrder(Player_BCS.me.Data.Selected);
            }

            P_LoadAB(p_idx, "chara/", model, m_Ary_AB_Car, m_Ary_GO_Car, m_Ary_Filename_Car);

            var tf_model = m_Ary_GO_Car[p_idx].transform ;
            tf_model.name = model ;

            GameObject go = new GameObject("Car_" + (p_idx+1));
            Transform  tf = go.transform;
            Car_FENRATRA    cr = go.AddComponent<Car_FENRATRA>();
            // Init receives this same collision object, so colliders from the walk land in CC.
            cr.m_CC = new CarCollision_FENRATRA();
            cr.CC.TF = tf;
            tf_model.parent = tf;
            cr.Model = tf_model.gameObject;
            cr.Init(tf_model.gameObject, cr.CC);
            cr.Route = Route_FENRATRA.Default;

            p_tf = tf_model;

            return cr;
        }  // private static Car_FENRATRA P_Load_Prefab(int p_idx, Transform p_parent, out Transform p_tf)

        public static CarMove_FENRATRA Load_NPC(Transform p_tf, int p_idx, int p_cnt, bool p_extra)
        {
            if (p_cnt == 0)
            {
                return null;
            }

            // Each NPC gets its own slice of the lane range. With Evade 0.2, 4 NPCs and Avoid
            // 0.05, offset is 0.1 and slice is 0.2. NPC 1 then gets eA 0.3 and eZ 0.45, and its Lane
            // is drawn from that span.
            float offset = GameCfg_FENRATRA.Npc.Generate.Evade / 2;  // 閃
            float slice = (1 - GameCfg_FENRATRA.Npc.Generate.Evade) / p_cnt;
            float eA = offset + slice * p_idx;
            float eZ = eA + slice - GameCfg_FENRATRA.Npc.Generate.Avoid  ;                   // 躲

            Transform tf_parent = GO_QUALARA.New("OC_" + (p_idx + 1), null);
            tf_parent.parent = p_tf;

            Car_FENRATRA    cr = tf_parent.gameObject.AddComponent<Car_FENRATRA>();

            // Picks a model number from Model_Min to Model_Max, padded to three digits, so 7
            // becomes "npc007".
            int model = GameCfg_FENRATRA.Npc.Config.Model_Min + (int)(UnityEngine.Random.value * (GameCfg_FENRATRA.Npc.Config.Model_Max - GameCfg_FENRATRA.Npc.Config.Model_Min + 1));
            var modelName = "npc" + model.ToString("D3");

            P_LoadAB(p_idx, "npc/", modelName, m_Ary_AB_Obstacle, m_Ary_GO_Obstacle, m_Ary_Filename_Obstacle);

            var tf_model = m_Ary_GO_Obstacle[p_idx].transform;
            tf_model.name = modelName ;

            // Must run before the traversal, because E_Node_NPC reads car.CM.name.
            var cm = P_Init_Move_NPC(p_idx, tf_model, cr);

            GO_QUALARA.Traversal_TF(tf_model, E_Node_NPC, cr);

            // The model is parented under its OC_ node only after the walk. loadData later finds
            // the model as that node's child.
            tf_model.parent = tf_parent;

            SphereCollider sc = null;
            try {
                sc = tf_model.gameObject.GetComponent<SphereCollider>();
            } catch (System.Exception ie) {

            }

            // A sphere collider is ensured on the model and then disabled.
            if ( null == sc ) {
                sc = tf_model.gameObject.AddComponent<SphereCollider>();
            }
            sc.enabled = false;
            if (!Tutorial_BCS.isTutorial) {
                cm.Lane = eA + UnityEngine.Random.value * (eZ - eA);
                // LR is uniform between -0.4 and 0.4, while Lane is uniform inside this NPC's
                // slice.
                cm.LR = UnityEngine.Random.Range(-0.4f, 0.4f);
            }
            else
            {
                // In the tutorial the last two NPCs get no Lane or LR here; loadExtraNPC places
                // them later beside the user.
                if (p_idx < p_cnt - obstacle_Extra)
                {
                    cm.Lane = eA + UnityEngine.Random.value * (eZ - eA);
                    cm.LR = UnityEngine.Random.Range(-0.4f, 0.4f);
                }
            }

            return cm;
        }  // public static CarMove_FENRATRA Load_NPC(Transform p_tf, int p_idx, int p_cnt, bool p_extra)

        /// <summary>
        /// If the slot already holds a bundle, it is unloaded along with its objects and an error
        /// is logged. If another slot has the same name, that bundle's mainAsset is instantiated
        /// instead of loading again. For example, if AI 0 and AI 2 both use "cha003", slot 2 copies
        /// from slot 0's bundle and its own bundle slot stays null.
        /// </summary>
        private static void P_LoadAB(int p_idx, string p_dir, string p_name, AssetBundle[] p_ary_ab, GameObject[] p_ary_go, string[] p_ary_fn)
        {
            int i;
            int find = -1;

            if ( null != p_ary_ab[p_idx] ) {
                p_ary_ab[p_idx].Unload(true);
                p_ary_ab[p_idx] = null;
                Debug_BCS.LogError("Car AB exist.");
            }
            for(i=0 ; i<p_ary_fn.Length ; ++i ) {
                if ( null == p_ary_fn[i] ) {
                    continue;
                }
                if ( 0 == p_ary_fn[i].Length ) {
                    continue;
                }
                if ( p_name == p_ary_fn[i] ) {
                    find = i;
                    break;
                }
            }
            if ( -1 == find ) {
                p_ary_fn[p_idx] = p_name;
                string path = "FENRATRA/AB/"+Path_QUALARA.PlatformDir + p_dir + p_name;
                p_ary_go[p_idx] = GO_QUALARA.LoadAB_fromResources(path, ref p_ary_ab[p_idx]);
            } else {
                p_ary_go[p_idx] = (GameObject)GameObject.Instantiate(p_ary_ab[find].mainAsset);
            }
        }
        #endregion
        #region Init Stuff

        /// <summary>
        /// The CarMove goes on the model, and its TF is the model's parent, so the model must
        /// already sit under its Car_ root. isUser is true only at the user index. The car's light,
        /// collision set and wheels are shared by reference.
        /// </summary>
        private static CarMove_FENRATRA P_Init_Move(int p_idx, Transform p_tf, Car_FENRATRA p_car, int p_user)
        {
            CarMove_FENRATRA mover = p_tf.gameObject.AddComponent<CarMove_FENRATRA>();
            mover.CarNumber = p_idx;
            mover.TF = p_tf.parent;
            mover.RouteData = Route_FENRATRA.Default.RouteData;
            mover.isUser = p_user == p_idx ;
            mover.BreakLight = p_car.m_Light;
            mover.CC = p_car.CC;
            mover.CW = p_car.CW;

            p_car.m_CM = mover;

            return mover;
        }
        /// <summary>
        /// Reuses a CarMove already on the model or adds one. It sets only the index and the
        /// obstacle flag.
        /// </summary>
        private static CarMove_FENRATRA P_Init_Move_NPC(int p_idx, Transform p_tf, Car_FENRATRA p_car)
        {
            CarMove_FENRATRA mover = null;
            try {
                mover = p_tf.gameObject.GetComponent<CarMove_FENRATRA>();
            } catch (System.Exception ie) {
            }
            if ( null == mover ) {
                mover = p_tf.gameObject.AddComponent<CarMove_FENRATRA>();
            }
            mover.CarNumber = p_idx;
            mover.isObstacle = true;
            p_car.m_CM = mover;

            return mover;
        }
 
        /// <summary>
        /// Creates a primitive cube named "CMT_" plus the one-based index at the scene root and
        /// returns its transform.
        /// </summary>
        private static Transform P_Init_CMT(int p_idx, Transform p_parent)
        {
            Transform tf;
            var go    = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.name   = "CMT_" + (p_idx + 1) ;
            tf = go.transform;
            return tf;
        }
        /// <summary>
        /// Looks up "CSP_" plus the one-based index. A missing key passes null to setStartPosition.
        /// The caller writes the root's position back to itself, so the position is whatever
        /// setStartPosition left.
        /// </summary>
        private static Vector3 P_Init_CarPos(Stage_FENRATRA p_stage, int p_idx, Car_FENRATRA p_car, CarMove_FENRATRA p_move)
        {
            string key;
            CarStartPosition_FENRATRA csp = null;

            key = "CSP_" + (p_idx + 1);
            if(m_Dict_CSP.ContainsKey(key))
                csp = m_Dict_CSP[key];
            
            p_car.CarStartPosition = csp;

            p_move.setStartPosition(csp);
            return p_car.transform.position;
        }
        #endregion
        #region Collider
        /// <summary>
        /// Names are matched case-sensitively here, not lowercased. The checks run front, then
        /// center, then rear, then missile. Front, center and rear nodes also need "_left" or
        /// "_right", or they are not registered.
        /// </summary>
        private void P_Init_Collider(Transform p_tf)
        {
            bool left  = ( -1 != p_tf.name.IndexOf("_left") );
            bool right = ( -1 != p_tf.name.IndexOf("_right") );
            bool front = ( -1 != p_tf.name.IndexOf("_front") );
            bool center = ( -1 != p_tf.name.IndexOf("_center") );
            bool rear  = ( -1 != p_tf.name.IndexOf("_rear") ) ;
            bool missile = ( -1 != p_tf.name.IndexOf("_missile") );

            if ( front ) {
                if ( left ) {
                    m_Cldr.Add_Front_L( p_tf );
                } else if ( right ) {
                    m_Cldr.Add_Front_R( p_tf );
                }
            } else if ( center ) {
                if ( left ) {
                    m_Cldr.Add_Center_L( p_tf );
                } else if ( right ) {
                    m_Cldr.Add_Center_R( p_tf );
                }
            } else if ( rear ) {
                if ( left ) {
                    m_Cldr.Add_Rear_L( p_tf );
                } else if ( right ) {
                    m_Cldr.Add_Rear_R( p_tf );
                }
            } else if ( missile ) {
                m_Cldr.Add_Missile( p_tf );
            }

            // 模擬 Debug ： 用程式把放 Collider 的 Mesh 頂點顏色改成 Color.red
            MeshFilter mf = p_tf.GetComponent<MeshFilter>();
            // MeshFilter.mesh gives this node its own mesh copy. The new color array matches the
            // existing one's length, so a mesh with no vertex colors stays unchanged.
            Mesh m = mf.mesh;
            Color[] colors = new Color[m.colors.Length];
            for ( int c=0 ; c<colors.Length ; ++c ) {
                colors[c] = Color.red;
            }
            m.colors = colors;
        }
        #endregion
        #region Unload
        /// <summary>
        /// Drops references only. Callers destroy the GameObject.
        /// </summary>
        public void Unload()
        {
            m_Rend_Combined = null;
            m_List_Comb.Clear();
            m_List_Skin.Clear();
        }

        /// <summary>
        /// Removes any missile entry keyed by the index string, and nulls the slot so Term skips
        /// it. Then it destroys the car, lowers the car count and updates the ranking.
        /// </summary>
        public static void Retire(int p_idx)
        {
            if (CarAICtr_BCS.aIMissileDic.ContainsKey(p_idx.ToString())){
                CarAICtr_BCS.aIMissileDic.Remove(p_idx.ToString());
            }

            Car_FENRATRA car = m_Ary_Cars[p_idx];
            m_Ary_Cars[p_idx] = null;
            car.Unload();
           QUALARA.GO_QUALARA.Destroy(car.gameObject);
            Game_BCS.Count_Car -- ;
            Rule_Rank_FENRATRA.Update();
        }  // public static void Retire(int p_idx)

        /// <summary>
        /// Old obstacles are released before the arrays are reallocated. Load_NPC indexes these
        /// arrays by NPC index, so p_cnt must cover every index used.
        /// </summary>
        public static void Init_NPC(int p_cnt, int p_extra)
        {
            P_Unload_Obstacle();
            m_Ary_AB_Obstacle = new AssetBundle[p_cnt];
            m_Ary_GO_Obstacle = new GameObject[p_cnt];
            m_Ary_Filename_Obstacle = new string[p_cnt];
            m_Ary_AB_Obstacle_Extra = new AssetBundle[p_extra];
            m_Ary_GO_Obstacle_Extra = new GameObject[p_extra];
            m_Ary_Filename_Obstacle_Extra = new string[p_extra];
            
        }

        /// <summary>
        /// Each instantiated object is destroyed before its bundle is unloaded with false, which
        /// keeps the objects the bundle produced. The bundle and name arrays are assumed to match
        /// the object array's length, as Init_NPC allocates them together.
        /// </summary>
        private static void P_Unload_Obstacle()
        {
            int i;
            if ( null != m_Ary_Obstacle ) {
                for (i=0 ; i<m_Ary_Obstacle.Length ; ++i) {
                    if ( null != m_Ary_Obstacle[i] ) {
                        m_Ary_Obstacle[i].Unload();
                    }
                }
            }
            if ( null != m_Ary_GO_Obstacle ) {
                for (i=0 ; i<m_Ary_GO_Obstacle.Length ; ++i) {
                    if ( null != m_Ary_GO_Obstacle[i]) {
                        GO_QUALARA.Destroy(m_Ary_GO_Obstacle[i]);
                        m_Ary_GO_Obstacle[i] = null;
                    }
                    if ( null != m_Ary_AB_Obstacle[i] ) {
                        m_Ary_AB_Obstacle[i].Unload(false);
                        m_Ary_AB_Obstacle[i] = null;
                    }
                    m_Ary_Filename_Obstacle[i] = null;
                }
            }
            if (null != m_Ary_GO_Obstacle_Extra)
            {
                for (i = 0; i < m_Ary_GO_Obstacle_Extra.Length; ++i)
                {
                    if (null != m_Ary_GO_Obstacle_Extra[i])
                    {
                        GO_QUALARA.Destroy(m_Ary_GO_Obstacle_Extra[i]);
                        m_Ary_GO_Obstacle_Extra[i] = null;
                    }
                    if (null != m_Ary_AB_Obstacle_Extra[i])
                    {
                        m_Ary_AB_Obstacle_Extra[i].Unload(false);
                        m_Ary_AB_Obstacle_Extra[i] = null;
                    }
                    m_Ary_Filename_Obstacle_Extra[i] = null;
                }
            }
        }

        /// <summary>
        /// Assumes loadData has allocated the car arrays. After each car and bundle is released,
        /// UnloadUnusedAssets frees what nothing references any more.
        /// </summary>
        public static void Term()
        {
            // m_Mtrl 已被 Unload (以下設 null)
            m_Mtrl_BreakLight = null;
            m_Mtrl_Shadow     = null;

            // 每一台車都需要 Unload
            int i;
            for ( i=0 ; i<m_Ary_Cars.Length ; ++i ) {
                if ( null != m_Ary_Cars[i] ) {
                    m_Ary_Cars[i].Unload();
                    GO_QUALARA.Destroy(m_Ary_Cars[i].gameObject);
                }
            }

            for (i=0 ; i<m_Ary_GO_Car.Length ; ++i) {
                if ( null != m_Ary_GO_Car[i]) {
                    GO_QUALARA.Destroy(m_Ary_GO_Car[i]);
                    m_Ary_GO_Car[i] = null;
                }
                if ( null != m_Ary_AB_Car[i] ) {
                    m_Ary_AB_Car[i].Unload(false);
                    m_Ary_AB_Car[i] = null;
                }
                m_Ary_Filename_Car[i] = null;
            }

            P_Unload_Obstacle();

            Resources.UnloadUnusedAssets();
        }
        #endregion
    }  // public class Car_FENRATRA : MonoBehaviour
}  // namespace FENRATRA
