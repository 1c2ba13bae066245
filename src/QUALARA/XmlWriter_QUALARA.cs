namespace QUALARA {
using System.Collections.Generic;
using System.Text;											// StringBuilder
using System.Xml;

/// <summary>
/// An element being built for output: attributes, text, then child elements and comments in
/// the order they were added. ToString gives the XML text of the subtree.
/// </summary>
public class XmlWriter_QUALARA : iXmlWriter_QUALARA {
	private string						m_Name;
	private string						m_Text;
	private Dictionary<string, string>	m_Attr		= new Dictionary<string, string>();
	// Child elements (XmlWriter_QUALARA) and inline comments (string)
	private List<object>				m_Children	= new List<object>();
	// Comments written on their own before this element
	private List<string>				m_Comment	= new List<string>();
	private XmlWriter_QUALARA			m_Parent;

	// A detached element (a root)
	public XmlWriter_QUALARA( string p_name ){
		m_Name	= p_name;
	}
	// Appended as the parent's last child
	public XmlWriter_QUALARA( string p_name, iXmlWriter_QUALARA p_parent ){
		m_Name	= p_name;
		p_parent.addChild( this );
	}

	//-------------------------------------------------------------------
	// Moves the element to the end of this one's children
	public void addChild( iXmlWriter_QUALARA p_child ){
		XmlWriter_QUALARA	child	= (XmlWriter_QUALARA)p_child;
		child.remove();
		child.m_Parent	= this;
		m_Children.Add( child );
	}
	public void addChild( string p_name ){
		new XmlWriter_QUALARA( p_name, this );
	}
	/// <summary>
	/// An inline comment goes inside this element after what it holds so far; otherwise the
	/// comment is written just before this element.
	/// </summary>
	public void addComment( string p_text, bool p_inline ){
		if( p_inline ){
			m_Children.Add( p_text );
		} else {
			m_Comment.Add( p_text );
		}
	}

	//-------------------------------------------------------------------
	public void attr( string p_name, string p_val ){
		m_Attr[ p_name ]	= p_val;
	}
	public string name(){
		return m_Name;
	}
	public void remove(){
		if( null != m_Parent ){
			m_Parent.m_Children.Remove( this );
			m_Parent	= null;
		}
	}
	public void removeChild( iXmlWriter_QUALARA p_child ){
		if( m_Children.Contains( p_child ) ){
			p_child.remove();
		}
	}
	public void text( string p_val ){
		m_Text	= p_val;
	}

	//-------------------------------------------------------------------
	public override string ToString(){
		XmlWriterSettings	set	= new XmlWriterSettings();
		set.Indent				= true;
		set.IndentChars			= "\t";
		set.OmitXmlDeclaration	= true;
		StringBuilder		sb	= new StringBuilder();
		using( XmlWriter w = XmlWriter.Create( sb, set ) ){
			P_Write( w );
		}
		return sb.ToString();
	}
	private void P_Write( XmlWriter p_w ){
		foreach( string c in m_Comment ){
			p_w.WriteComment( c );
		}
		p_w.WriteStartElement( m_Name );
		foreach( KeyValuePair<string, string> kv in m_Attr ){
			p_w.WriteAttributeString( kv.Key, kv.Value );
		}
		if( null != m_Text ){
			p_w.WriteString( m_Text );
		}
		foreach( object o in m_Children ){
			XmlWriter_QUALARA	x	= o as XmlWriter_QUALARA;
			if( null != x ){
				x.P_Write( p_w );
			} else {
				p_w.WriteComment( (string)o );
			}
		}
		p_w.WriteEndElement();
	}
}
}
