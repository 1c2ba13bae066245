using UnityEngine;

namespace Sys
{
    /// <summary>
    /// Base of the game camera. The subclass removes the start-up step Name in its Start and then
    /// calls P_Init.
    /// </summary>
    public class Camera_Game : MonoBase
    {
        public const string Name = "Camera_Game";

        /// <summary>
        /// The game camera draws every layer except those that the UI, font, GRT and magnifier
        /// cameras draw.
        /// </summary>
        protected void P_Init()
        {
            GetComponent<Camera>().cullingMask = ~( (1 << Env.Layer.UI) | (1 << Env.Layer.RoleUI) | (1 << Env.Layer.Font) | (1 << Env.Layer.GRT) | (1 << Env.Layer.Magnifier) );
        }
    }
}
