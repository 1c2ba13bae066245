namespace QUALARA {

/// <summary>
/// Typed reads of a node's text; text that does not parse gives 0 or false.
/// </summary>
public static class Xml_QUALARA {
	public static int parseText_Int( iXmlNode_QUALARA p_xn ){
		int		v;
		int.TryParse( p_xn.text(), out v );
		return v;
	}
	public static float parseText_Float( iXmlNode_QUALARA p_xn ){
		float	v;
		float.TryParse( p_xn.text(), System.Globalization.CultureInfo.InvariantCulture, out v );
		return v;
	}
	// "true" in any letter case, or "1"
	public static bool parseText_Bool( iXmlNode_QUALARA p_xn ){
		string	text	= p_xn.text().Trim();
		bool	v;
		if( bool.TryParse( text, out v ) ){
			return v;
		}
		return "1" == text;
	}
}
}
