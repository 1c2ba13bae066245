namespace Sys
{
    /// <summary>
    /// Start-up of the game's cameras. The callback creates them and returns the names of their
    /// start-up steps; each camera removes its step from Env.Initializer in its Start.
    /// </summary>
    public class Cameras
    {
        public class Delegate
        {
            public delegate string[] D_Create();
        }

        /// <summary>
        /// The steps are added right after the cameras are created; their Start runs later, on the
        /// engine's next frame, so no step is removed before it is added.
        /// </summary>
        public void Init(Delegate.D_Create p_cb)
        {
            string[] ary_name = p_cb();
            for (int i = 0; i < ary_name.Length; ++i)
            {
                Env.Initializer.Add(ary_name[i]);
            }
        }
    }
}
