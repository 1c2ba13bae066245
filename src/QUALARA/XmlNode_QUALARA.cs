namespace QUALARA {
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// A set of XML nodes read like a jQuery selection: one node is a set of one, children() and
/// find() give new sets, and an empty set answers every read without throwing.
/// </summary>
public class XmlNode_QUALARA : iXmlNode_QUALARA {
	private List<XmlNode>	m_List;

	public XmlNode_QUALARA( List<XmlNode> p_list ){
		m_List	= p_list;
	}
	public XmlNode_QUALARA( XmlNode p_node ){
		m_List	= new List<XmlNode>();
		m_List.Add( p_node );
	}

	// The first node of the set when it is an element, else null
	private XmlElement P_First(){
		return 0 == m_List.Count ? null : m_List[ 0 ] as XmlElement;
	}

	//-------------------------------------------------------------------
	// Attributes of the first node
	public Dictionary<string, string> attr(){
		Dictionary<string, string>	dict	= new Dictionary<string, string>();
		XmlElement					xe		= P_First();
		if( null != xe ){
			foreach( XmlAttribute a in xe.Attributes ){
				dict[ a.Name ]	= a.Value;
			}
		}
		return dict;
	}
	/// <summary>
	/// A missing attribute, or an empty set, reads as "".
	/// </summary>
	public string attr( string p_name ){
		XmlElement	xe	= P_First();
		return null == xe ? "" : xe.GetAttribute( p_name );
	}
	// Text that does not parse gives 0
	public int attr_Int( string p_name ){
		int		v;
		int.TryParse( attr( p_name ), out v );
		return v;
	}
	public float attr_Float( string p_name ){
		float	v;
		float.TryParse( attr( p_name ), CultureInfo.InvariantCulture, out v );
		return v;
	}
	// Sets the attribute on every element of the set
	public void attr( string p_name, string p_val ){
		foreach( XmlNode n in m_List ){
			XmlElement	xe	= n as XmlElement;
			if( null != xe ){
				xe.SetAttribute( p_name, p_val );
			}
		}
	}

	//-------------------------------------------------------------------
	// Child elements of every node of the set, in document order
	public iXmlNode_QUALARA children(){
		return children( null );
	}
	public iXmlNode_QUALARA children( string p_filter ){
		List<XmlNode>	list	= new List<XmlNode>();
		foreach( XmlNode n in m_List ){
			foreach( XmlNode c in n.ChildNodes ){
				if( c is XmlElement && ( null == p_filter || p_filter == c.Name ) ){
					list.Add( c );
				}
			}
		}
		return new XmlNode_QUALARA( list );
	}
	/// <summary>
	/// An index outside the set gives an empty set.
	/// </summary>
	public iXmlNode_QUALARA eq( int p_idx ){
		List<XmlNode>	list	= new List<XmlNode>();
		if( 0 <= p_idx && p_idx < m_List.Count ){
			list.Add( m_List[ p_idx ] );
		}
		return new XmlNode_QUALARA( list );
	}
	/// <summary>
	/// The nodes an XPath such as "car/model" selects below each node of the set.
	/// </summary>
	public iXmlNode_QUALARA find( string p_path ){
		List<XmlNode>	list	= new List<XmlNode>();
		foreach( XmlNode n in m_List ){
			foreach( XmlNode c in n.SelectNodes( p_path ) ){
				list.Add( c );
			}
		}
		return new XmlNode_QUALARA( list );
	}
	public int length(){
		return m_List.Count;
	}

	//-------------------------------------------------------------------
	// Tag of the first node; null for an empty set
	public string name(){
		return 0 == m_List.Count ? null : m_List[ 0 ].Name;
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// Text of the first node; "" for an empty set or an element without text.
	/// </summary>
	public string text(){
		return 0 == m_List.Count ? "" : m_List[ 0 ].InnerText;
	}
	// Sets the text of every node of the set
	public void text( string p_val ){
		foreach( XmlNode n in m_List ){
			n.InnerText	= p_val;
		}
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// Calls back once for each direct child element of each node of the set; a callback that
	/// returns false ends the whole traversal.
	/// </summary>
	public void traversalChildren( D_traversalXmlChildren p_cb, object p_ud ){
		foreach( XmlNode n in m_List ){
			foreach( XmlNode c in n.ChildNodes ){
				if( !( c is XmlElement ) ){
					continue;
				}
				if( !p_cb( new XmlNode_QUALARA( c ), c.Name, p_ud ) ){
					return;
				}
			}
		}
	}
}
}
