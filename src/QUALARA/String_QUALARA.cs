namespace QUALARA {
using UnityEngine;
using System.Collections.Generic;
using System.Text;											// StringBuilder

public static class String_QUALARA {
	/// <summary>
	/// "4,8" gives {4, 8}. Pieces that are not integers are left out, so "4,x" gives {4};
	/// null or "" gives an empty array.
	/// </summary>
	public static int[] toArray_Int( string p_val ){
		List<int>	list	= new List<int>();
		if( null != p_val ){
			foreach( string s in p_val.Split( ',' ) ){
				int		v;
				if( int.TryParse( s, out v ) ){
					list.Add( v );
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Appends the Resources text asset to the builder; false when it is missing.
	/// </summary>
	public static bool Load_FromResources( string p_path, StringBuilder p_sb ){
		TextAsset	ta	= Resources.Load<TextAsset>( p_path );
		if( null == ta ){
			return false;
		}
		p_sb.Append( ta.text );
		return true;
	}
}
}
