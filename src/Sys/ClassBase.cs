namespace Sys
{
    /// <summary>
    /// Base for plain (non-component) classes; the twin of MonoBase. The shortcuts stay null
    /// until Env.Construct has run.
    /// </summary>
    public class ClassBase
    {
        public Cameras Cam { get { return Env.Cam; } }
        public iMain Main { get { return Env.Main; } }
    }
}
