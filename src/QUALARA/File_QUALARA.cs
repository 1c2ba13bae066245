namespace QUALARA {
using System.IO;
using System.Text;											// StringBuilder

/// <summary>
/// Text files; paths are taken as given, relative ones from the working directory.
/// </summary>
public static class File_QUALARA {
	public static void Save( string p_path, string p_val ){
		File.WriteAllText( p_path, p_val );
	}
	public static void Save( string p_path, StringBuilder p_sb ){
		Save( p_path, p_sb.ToString() );
	}
	// Appends the whole file to the builder; false when the file is missing
	public static bool Load( string p_path, StringBuilder p_sb ){
		if( !File.Exists( p_path ) ){
			return false;
		}
		p_sb.Append( File.ReadAllText( p_path ) );
		return true;
	}
}
}
