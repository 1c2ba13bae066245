namespace QUALARA {
using UnityEngine;

public static class T2D_QUALARA {
	// A texture shipped under Resources; null when missing
	public static Texture2D Load_fromResources_inPkg( string p_path ){
		return Resources.Load<Texture2D>( p_path );
	}
}
}
