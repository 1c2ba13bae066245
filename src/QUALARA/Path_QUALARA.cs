namespace QUALARA {

public static class Path_QUALARA {
	/// <summary>
	/// The platform folder of the asset bundles, e.g. "BCS/AB/" + PlatformDir + "fx/game/skyball".
	/// </summary>
	public static string PlatformDir {
		get { return "Android/"; }
	}
}
}
