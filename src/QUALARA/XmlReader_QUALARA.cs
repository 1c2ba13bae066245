namespace QUALARA {
using UnityEngine;
using System.Collections.Generic;
using System.Text;											// StringBuilder
using System.Xml;

/// <summary>
/// Reads XML text into node sets with System.Xml. Malformed text raises
/// Mono.Xml.SmallXmlParserException with the line and column where reading failed.
/// </summary>
public class XmlReader_QUALARA : iXmlReader_QUALARA {
	//-------------------------------------------------------------------
	// Returns the root element
	public iXmlNode_QUALARA Parse( string p_val ){
		return new XmlNode_QUALARA( P_Load( p_val ).DocumentElement );
	}
	public iXmlNode_QUALARA Parse( StringBuilder p_val ){
		return Parse( p_val.ToString() );
	}

	/// <summary>
	/// Loads a Resources text asset. Unlike Parse this returns the document node, one level above
	/// the root element, so children() is the root and children().children() its children.
	/// A missing asset is logged and gives an empty set.
	/// </summary>
	public iXmlNode_QUALARA Load_FromResources( string p_path ){
		TextAsset	ta	= Resources.Load<TextAsset>( p_path );
		if( null == ta ){
			Debug.LogError( "xml not found: " + p_path );
			return new XmlNode_QUALARA( new List<XmlNode>() );
		}
		return new XmlNode_QUALARA( P_Load( ta.text ) );
	}

	private static XmlDocument P_Load( string p_val ){
		XmlDocument	doc	= new XmlDocument();
		try {
			doc.LoadXml( p_val );
		} catch( XmlException e ){
			throw new Mono.Xml.SmallXmlParserException( e.Message, e.LineNumber, e.LinePosition );
		}
		return doc;
	}
}
}
