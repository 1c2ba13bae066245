/*
 * Unity component base that exposes Env's static Cam and Main to subclasses; its Start and Update
 * do nothing.
 */
using UnityEngine;

namespace Sys
{
    public class MonoBase : MonoBehaviour
    {
        #region method - get
        public Cameras Cam { get { return Env.Cam; } }
        public iMain Main { get { return Env.Main; } }
        #endregion

        public MonoBase() : base()
        {
        }

        #region midware
        void Start()
        {
        }

        void Update()
        {
        }
        #endregion
    }
}
