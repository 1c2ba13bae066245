/*
 * Declares the XML interfaces the framework codes against. A writer builds a node tree with child
 * nodes, attributes, comments and text and renders it with ToString. A node gives access to
 * attributes as string, int or float, to text, children, indexed and path lookups, and can set
 * values. A reader parses a string or StringBuilder into a node. traversalChildren takes a
 * D_traversalXmlChildren callback and an object passed through to it, which Xml_UI uses to carry
 * parse state.
 */
namespace QUALARA {
using UnityEngine;
using System.Text;											// StringBuilder
using System.Collections.Generic;

/// <summary>
/// hFrameWork X[σpXNvg
/// </summary>
public interface iXmlWriter_QUALARA {
	//-------------------------------------------------------------------
	// m[hVKì¬
	void		addChild(	iXmlWriter_QUALARA	p_child );
	void		addChild(	string			p_name );
	// R®Ç
	void		addComment(	string			p_text,
							bool			p_inline );

	//-------------------------------------------------------------------
	// mainteTRC
		void		attr(					string			p_name,
											string			p_val	);

	//-------------------------------------------------------------------
	// NG
	string	name();
		void		remove();
	//-------------------------------------------------------------------
	// m[hpo[
		void		removeChild(	iXmlWriter_QUALARA	p_child );
	
	//-------------------------------------------------------------------
	// mainte
		void		text(		string			p_val );
	//-------------------------------------------------------------------
	// à¹	
	string	ToString();
}

/// <summary>
/// hFrameWork X[̃m[hΎÛ
/// </summary>
public interface iXmlNode_QUALARA{
	//-------------------------------------------------------------------
	// Ìª«SΎ
	Dictionary<string, string>	attr();
	//-------------------------------------------------------------------
	// mainteC^tF[X
	string						attr(					string			p_name		);
				int					attr_Int(				string			p_name		);
				float				attr_Float(				string			p_name		);
				void				attr(					string			p_name,
															string			p_val		);

	//-------------------------------------------------------------------
	// q
	iXmlNode_QUALARA				children();
	iXmlNode_QUALARA				children(				string			p_filter	);
	iXmlNode_QUALARA				eq(						int				p_idx		);
	iXmlNode_QUALARA				find(					string			p_path		);
	int							length();
	//-------------------------------------------------------------------
	// NG
			string				name();
	//-------------------------------------------------------------------
	// mainteXg
			string				text();
			void				text(		string			p_val		);

	//-------------------------------------------------------------------
	// [v¨Ӝ
				void				traversalChildren(

														D_traversalXmlChildren	p_cb,
														object					p_ud	);
}
/// <summary>
/// The callback gets the node, its name and the object given to traversalChildren; Xml_UI's
/// handlers cast that object back to their state type and always return true.
/// </summary>
public delegate bool	D_traversalXmlChildren(	iXmlNode_QUALARA	p_xn,
												string			p_name,
												object			p_ud );

//-------------------------------------------------------------------
// hFrameWork X[̃m[hΎÛ
public interface iXmlReader_QUALARA{
	/// <summary>
	/// Xml_UI treats the returned node as the root to walk with traversalChildren.
	/// </summary>
	iXmlNode_QUALARA	Parse(																		string			p_val	);
	iXmlNode_QUALARA	Parse( System.Text.StringBuilder								p_val	);
}
}
