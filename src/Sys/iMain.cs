/*
 * Base class whose virtual Framemove, Init and OnGUI hooks do nothing unless overridden.
 */
using UnityEngine;

namespace Sys
{
    public class iMain : ClassBase
    {
        public virtual void Framemove()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void OnGUI()
        {
        }
    }
}
