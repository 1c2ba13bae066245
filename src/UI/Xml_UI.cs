/*
 * Writes and reads a description of named areas on a texture as XML. Save sorts the areas by name
 * and builds a root holding a directory, a texture block and one area element per entry, with
 * every pair of numbers written as "a,b" text, then saves the rendered string to a file. Load and
 * Parse rebuild a node tree and walk it with nested traversal handlers sharing one ParseCB; each
 * block's values are reset before its children are read and handed to the user callbacks once the
 * block is done.
 */
namespace UI {
using UnityEngine;
using QUALARA;
using System.Collections.Generic;
using System.Text;					// StringBuilder

//-------------------------------------------------------------------
// UI用XML処理関数
//-------------------------------------------------------------------
public class Xml_UI {
	/// <summary>
	/// OnTexture receives, in order, the texture file name and the dimension, tex-dim and tex-ofs
	/// pairs; OnPiece receives an area's name attribute, its filename and its content and margin
	/// rectangles.
	/// </summary>
	public class Delegate {
		// テクスチャ情報取得
		public delegate void OnTexture( string p_name, int p_w, int p_h, int p_tw, int p_th, int p_x, int p_y );
		// ディレクトリ情報取得
		public delegate void OnString(	string p_val );
		// バーニア情報取得
		public delegate void OnPiece(	string p_name,					// Name
										string p_file,					// ファイル名
										Rect p_r_content,				// エリア位置
										Rect p_r_margin );				// エリアマージン
	}

	//-------------------------------------------------------------------
	// ParseCBをC# から起動
	//-------------------------------------------------------------------
	private class ParseCB {
		/// <summary>
		/// One instance is shared by every traversal handler of a single parse: it holds the user
		/// callbacks and the values gathered for the block being read.
		/// </summary>
		public Delegate.OnPiece	CB_Item;
		public Delegate.OnString CB_Dir;
		public Delegate.OnTexture CB_Tex;
		/// <summary>
		/// Name comes from the texture block's filename and File from an area's filename; neither
		/// is reset between blocks, so an area without a filename reports the file of the area
		/// before it.
		/// </summary>
		public string			Name;
		public string			File;
		/// <summary>
		/// Replaced with new instances at the start of each texture block, as the rectangles are
		/// for each area.
		/// </summary>
		public Point_QUALARA		PT_Dim;
		public Point_QUALARA		PT_TexDim;
		public Point_QUALARA		PT_TexOfs;
		public Rect_QUALARA			Rect_Area;
		public Rect_QUALARA			Rect_Margin;
	}

	/// <summary>
	/// These names are shared by Save and the parsers, so changing one changes both the output and
	/// what is read; filename, dimension, tex-dim and tex-ofs occur both in the texture block and
	/// inside each area.
	/// </summary>
	private const string Label_Root				= "root";
	private const string Label_Areas			= "areas";
	private const string  Label_Area			= "area";
	private const string	Label_Directory		= "directory";
	private const string	Label_Filename		= "filename";
	private const string	Label_Texture		= "texture";
	private const string		Label_TexDim	= "tex-dim";
	private const string		Label_TexOfs	= "tex-ofs";
	private const string  AttrKey_Name			= "name";
	private const string  	Label_Position		= "position";
	private const string  	Label_Dimension		= "dimension";
	private const string  	Label_Margin_H		= "margin_h";
	private const string  	Label_Margin_V		= "margin_v";

	//-------------------------------------------------------------------
	/// <summary>
	/// バーニアテクスチャをXMLに保存
	/// </summary>
	/// <param name="p_filename">保存ファイル名</param>
	/// <param name="p_dir">ディレクトリ情報</param>
	/// <param name="p_tex">テクスチャファイル名</param>
	/// <param name="p_w">テクスチャ幅</param>
	/// <param name="p_h">テクスチャ高さ</param>
	/// <param name="p_x">テクスチャX位置</param>
	/// <param name="p_y">テクスチャY位置</param>
	/// <param name="p_dim">テクセルサイズ定数</param>
	/// <param name="p_dict">バーニア辞書</param>
	public static void Save(	string					p_filename,
								string					p_dir,
								string					p_tex,
								int						p_w,
								int						p_h,
								int						p_x,
								int						p_y,
								Point_QUALARA				p_dim,
								Dictionary<string, TexArea_QUALARA> p_dict ) {
		// The dictionary keys are dropped; only each value's own Name is written, and this copy is
		// what gets sorted.
		List<TexArea_QUALARA>	list = new List<TexArea_QUALARA>();

		foreach( KeyValuePair<string, TexArea_QUALARA> pair in p_dict ){
			list.Add( pair.Value );
		}
		Save( p_filename, p_dir, p_tex, p_w, p_h, p_x, p_y, p_dim, list );
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// バーニアテクスチャをXMLに保存
	/// </summary>
	/// <param name="p_filename">保存ファイル名</param>
	/// <param name="p_dir">ディレクトリ情報</param>
	/// <param name="p_tex">テクスチャファイル名</param>
	/// <param name="p_w">テクスチャ幅</param>
	/// <param name="p_h">テクスチャ高さ</param>
	/// <param name="p_x">テクスチャX位置</param>
	/// <param name="p_y">テクスチャY位置</param>
	/// <param name="p_dim">テクセルサイズ定数</param>
	/// <param name="p_list">バーニアリスト</param>
	public static void Save(	string					p_filename,
								string					p_dir,
								string					p_tex,
								int						p_w,
								int						p_h,
								int						p_x,
								int						p_y,
								Point_QUALARA				p_dim,
								List<TexArea_QUALARA>		p_list ) {
		// アーカイブ情報のソート
		p_list.Sort( P_Sort );

		// 出力用XMLルートノード
		iXmlWriter_QUALARA	node		= new XmlWriter_QUALARA(	Label_Root );
		//---------------------------
		// ディレクトリ
		iXmlWriter_QUALARA	node_dir	= new XmlWriter_QUALARA(	Label_Directory, node );
						// The directory text is handed back unchanged to the OnString callback on
						// load.
						node_dir.text(							p_dir );
		//---------------------------
		// テクスチャ
		iXmlWriter_QUALARA	node_tex	= new XmlWriter_QUALARA(	Label_Texture, node );
		//----------------------------
		P_Save_Texture(											node_tex,
																p_tex,
																p_dim,
																p_w,
																p_h,
																p_x,
																p_y );
		//---------------------------
		// エリア
		iXmlWriter_QUALARA	node_areas	= new XmlWriter_QUALARA(		Label_Areas, node );
		// The list was sorted in place at the start, so areas are written in ascending Name order
		// and the caller's list stays reordered.
		P_Save_Areas(											node_areas,
																p_list );

		// 書出
		string	str = node.ToString();
		// The whole tree is rendered to one string before File_QUALARA.Save gets it together with
		// the file name.
		File_QUALARA.Save(											p_filename,
																str );
	}

	/// <summary>
	/// Returns Name.CompareTo's result, so Sort orders areas ascending by Name.
	/// </summary>
	private static int P_Sort( TexArea_QUALARA p_src, TexArea_QUALARA p_dest ){
		return p_src.Name.CompareTo( p_dest.Name );
	}

	/// <summary>
	/// テクスチャのマップ情報保存
	/// </summary>
	/// <param name="p_node">InteractiveXML</param>
	/// <param name="p_path">ディレクトリ名</param>
	/// <param name="p_dim">テクセルサイズ定数</param>
	/// <param name="p_w">テクスチャ幅</param>
	/// <param name="p_h">テクスチャ高さ</param>
	/// <param name="p_x">テクスチャオフセット位置オフセットX</param>
	/// <param name="p_y">テクスチャオフセット位置オフセットY</param>
	private static void P_Save_Texture(	iXmlWriter_QUALARA	p_node,
										string			p_path,
										Point_QUALARA		p_dim,
										int				p_w,
										int				p_h,
										int				p_x,
										int				p_y ){
		// ファイル名
		iXmlWriter_QUALARA	node		= new XmlWriter_QUALARA(		Label_Filename, p_node );
						// The texture file name is written under filename; on load it becomes
						// ParseCB.Name and the first OnTexture argument.
						node.text(								p_path );
		// ボタン1個のサイズ
		node		= new XmlWriter_QUALARA(						Label_Dimension, p_node );
		// Each pair is written as "x,y" text; the readers split it back with
		// String_QUALARA.toArray_Int and need at least two values.
		node.text(												p_dim.X + "," + p_dim.Y );
		// テクスチャサイズ
		node		= new XmlWriter_QUALARA(						Label_TexDim, p_node );
		// For a 512 by 256 texture this writes "512,256", which P_Parse_Texture splits back into
		// PT_TexDim.X 512 and Y 256.
		node.text(												p_w + "," + p_h );
		// テクスチャ位置
		node		= new XmlWriter_QUALARA(						Label_TexOfs, p_node );
		node.text(												p_x + "," + p_y );
	}														
															
	/// <summary>
	/// テクスチャエリア情報のXML保存
	/// </summary>
	/// <param name="p_node">InteractiveXML</param>
	/// <param name="p_list">ファイル名リスト</param>
	private static void P_Save_Areas( iXmlWriter_QUALARA p_node,
										List<TexArea_QUALARA>	p_list ) {
		for( int i = 0; i < p_list.Count; i++ ){
			P_Save_Area( p_node, p_list[ i ] );
		}
	}

	/// <summary>
	/// 1枚分のテクスチャエリア情報のXML保存
	/// </summary>
	/// <param name="p_node">InteractiveXML</param>
	/// <param name="p_val">アーカイブ情報</param>
	private static void P_Save_Area( iXmlWriter_QUALARA p_node,
										TexArea_QUALARA	p_val ) {
		// ArchiveXML.Area
		iXmlWriter_QUALARA	node		= new XmlWriter_QUALARA(		Label_Area, p_node );
						// The area's name goes in an attribute, not a child element; P_Parse_Areas
						// reads it back with attr for OnPiece.
						node.attr(								AttrKey_Name, p_val.Name );

		// ファイル名
		string	filename		= p_val.Filename;
		// Each group below is written only when its value is non-null, so an area may have any
		// subset of these children.
		if( filename != null ){
			iXmlWriter_QUALARA	node_file	= new XmlWriter_QUALARA(		Label_Filename,	node );
							node_file.text(							filename );
		}
		// 位置
		Rect_QUALARA	r;
					r 			= p_val.Rect_Content;
		if( r != null ){
			iXmlWriter_QUALARA	node_pos	= new XmlWriter_QUALARA(		Label_Position,	node );
							// Position holds Left,Top and dimension W,H; a content rectangle at
							// 10,20 sized 64 by 32 gives "10,20" and "64,32".
							node_pos.text(							r.Left + "," + r.Top );
		// 大きさ
			iXmlWriter_QUALARA	node_size	= new XmlWriter_QUALARA(		Label_Dimension, node );
							node_size.text(							r.W + "," + r.H );
		}
		
		// マージン
						r 			= p_val.Rect_Margin;
		if( r != null ){
			iXmlWriter_QUALARA	node_marH	= new XmlWriter_QUALARA(		Label_Margin_H,	node );
							// Horizontal margin is written as Left,Right and vertical as
							// Top,Bottom, matching the xMin/xMax and yMin/yMax reads in
							// P_Parse_Area.
							node_marH.text(							r.Left + "," + r.Right );
			iXmlWriter_QUALARA	node_marV	= new XmlWriter_QUALARA(		Label_Margin_V, node );
							node_marV.text(							r.Top + "," + r.Bottom );
		}
		
		// テクスチャ座標
						r 			= p_val.Rect_Texture;
		// The area's texture rectangle reuses the tex-ofs and tex-dim names; P_Parse_Area converts
		// these to numbers but stores neither, so they do not reach OnPiece.
		if( r != null ){
			iXmlWriter_QUALARA	node_p		= new XmlWriter_QUALARA(		Label_TexOfs, node );
							node_p.text(							r.Left + "," + r.Top );
		// テクスチャサイズ
			iXmlWriter_QUALARA	node_s		= new XmlWriter_QUALARA(		Label_TexDim, node );
							node_s.text(							r.W + "," + r.H );
		}
	}

	/// <summary>
	/// バーニアXMLの読込
	/// </summary>
	/// <param name="p_filename">読みだすXMLファイル名</param>
	/// <param name="p_cb_dir">ディレクトリ情報取得時のコールバック</param>
	/// <param name="p_cb_tex">テクスチャ情報取得時のコールバック</param>
	/// <param name="p_cb_item">バーニア情報取得時のコールバック</param>
	public static void Load(	string						p_filename,
								Delegate.OnString			p_cb_dir,
								Delegate.OnTexture			p_cb_tex,
								Delegate.OnPiece			p_cb_item ){
		// Load and Parse differ only in where the text comes from: Load first reads p_filename
		// into a StringBuilder.
		ParseCB	cb		= new ParseCB();
				cb.CB_Dir		= p_cb_dir;
				cb.CB_Item		= p_cb_item;
				cb.CB_Tex		= p_cb_tex;
		StringBuilder	str		= new StringBuilder();

		File_QUALARA.Load(	p_filename,
						str );
		P_Parse(	str,
					cb );
	}
	public static void Parse(		System.Text.StringBuilder	p_sb,
									Delegate.OnString			p_cb_dir,
									Delegate.OnTexture			p_cb_tex,
									Delegate.OnPiece			p_cb_item ){
		ParseCB	cb		= new ParseCB();
				cb.CB_Dir		= p_cb_dir;
				cb.CB_Tex		= p_cb_tex;
				cb.CB_Item		= p_cb_item;
		P_Parse(	p_sb,
					cb );
	}
	private static void P_Parse(	StringBuilder	p_sb,
									ParseCB			p_pcb ){
		iXmlReader_QUALARA	reader	= new XmlReader_QUALARA();
		iXmlNode_QUALARA	node	= reader.Parse( p_sb );
		// The method group resolves to the P_Parse overload matching D_traversalXmlChildren, and
		// cb is passed through as the user object.
		node.traversalChildren(	P_Parse,
								p_pcb );
	}

	//-------------------------------------------------------------------
	// XMLの解析を開始
	private static bool P_Parse( iXmlNode_QUALARA p_xn, string p_name, object p_ud ){
		// p_ud is always the ParseCB created by Load or Parse; any other object would make this
		// cast throw InvalidCastException.
		ParseCB		pcb		= (ParseCB)p_ud;
		switch( p_name ){
		case Label_Directory:	// ディレクトリ情報取得
			if( pcb.CB_Dir != null ){
				pcb.CB_Dir(		p_xn.text()	);
			}
			break;
		case Label_Texture:		// テクスチャの情報の保存
			// Fresh points for every texture block, so a pair missing from this block does not
			// keep a value from an earlier one.
			pcb.PT_Dim			= new Point_QUALARA();
			pcb.PT_TexDim		= new Point_QUALARA();
			pcb.PT_TexOfs		= new Point_QUALARA();
			p_xn.traversalChildren(	P_Parse_Texture,
									p_ud );
			// The callback fires only after all of the block's children were read, since the
			// handler accepts them in any order.
			if( pcb.CB_Tex != null ) {
				pcb.CB_Tex(	pcb.Name,
							pcb.PT_Dim.X,
							pcb.PT_Dim.Y,
							pcb.PT_TexDim.X,
							pcb.PT_TexDim.Y,
							pcb.PT_TexOfs.X,
							pcb.PT_TexOfs.Y );
			}
			break;
		case Label_Areas:		// 矩形情報の保存
			// Each area child is handled by P_Parse_Areas, which in turn walks that area's own
			// children.
			p_xn.traversalChildren(	P_Parse_Areas,
									p_ud );
			break;
		}
		return true;
	}

	//-------------------------------------------------------------------
	// Texture
	private static bool P_Parse_Texture( iXmlNode_QUALARA p_xn, string p_name, object p_ud ){
		ParseCB		pcb		= (ParseCB)p_ud;
		// The text is read for every child; only filename uses it as-is, the other three split it
		// into numbers.
		string		text	= p_xn.text();

		switch( p_name ){
		// ファイル名
		case Label_Filename:
			pcb.Name			= text;
			break;
		case Label_Dimension:{
			// 寸法
			int[]		iary	= String_QUALARA.toArray_Int(	text );
			// A pair with fewer than two numbers, such as "64", leaves the point as newly created;
			// numbers beyond the second are ignored.
			if( iary.Length >= 2 ){
				pcb.PT_Dim.X		= iary[ 0 ];
				pcb.PT_Dim.Y		= iary[ 1 ];
			}
			break;}
		case Label_TexDim:{
			// テクスチャサイズ
			int[]		iary	= String_QUALARA.toArray_Int(	text );
			if( iary.Length >= 2 ){
				pcb.PT_TexDim.X		= iary[ 0 ];
				pcb.PT_TexDim.Y		= iary[ 1 ];
			}
			break;}
		case Label_TexOfs:{
			// テクスチャ位置
			int[]		iary		= String_QUALARA.toArray_Int(	text );
			if( iary.Length >= 2 ){
				pcb.PT_TexOfs.X			= iary[ 0 ];		// テクスチャ位置オフセットX
				pcb.PT_TexOfs.Y			= iary[ 1 ];		// テクスチャ位置オフセットY
			}
			break;}
		}
		return true;
	}

	//----------------------------------
	// Areas
	private static bool P_Parse_Areas( iXmlNode_QUALARA p_xn, string p_name, object p_ud ){
		ParseCB		pcb		= (ParseCB)p_ud;
		switch( p_name ){
		case Label_Area:{
					// New rectangles per area, so one area's position or margins do not carry into
					// the next.
					pcb.Rect_Area 	= new Rect_QUALARA();
					pcb.Rect_Margin	= new Rect_QUALARA();
			p_xn.traversalChildren( P_Parse_Area,
									p_ud );
			// コールバック
			if( pcb.CB_Item != null ){
				// The name comes from the area's attribute; Raw supplies the Rect values the
				// callback takes.
				pcb.CB_Item(	p_xn.attr( AttrKey_Name ),
								pcb.File,
								pcb.Rect_Area.Raw,
								pcb.Rect_Margin.Raw );
			}
			break;}
		}
		return true;
	}
	//----------------------------------
	// Area
	public static bool P_Parse_Area( iXmlNode_QUALARA p_xn, string p_name, object p_ud ){
		ParseCB		pcb		= (ParseCB)p_ud;
		string		text	= p_xn.text();
		int[]		iary;
		// The first switch keeps filename text as-is and turns every other child's text into an
		// int array; the second assigns those numbers by name.
		switch( p_name ) {
		// ファイル名
		case Label_Filename:
			pcb.File			= text;
			iary				= null;
			break;

		default:
		// 値
			iary				= String_QUALARA.toArray_Int(	text );
			break;
		}

		// A value with fewer than two numbers makes iary[1] throw IndexOutOfRangeException. With
		// position "10,20" and dimension "64,32", the area gets xMin 10, yMin 20, width 64 and
		// height 32.
		switch( p_name ){
		case Label_Position:
			pcb.Rect_Area.xMin		= iary[ 0 ];
			pcb.Rect_Area.yMin		= iary[ 1 ];
			break;
		case Label_Dimension:
			pcb.Rect_Area.width		= iary[ 0 ];
			pcb.Rect_Area.height	= iary[ 1 ];
			break;
		case Label_Margin_H:
			pcb.Rect_Margin.xMin	= iary[ 0 ];
			pcb.Rect_Margin.xMax	= iary[ 1 ];
			break;
		case Label_Margin_V:
			pcb.Rect_Margin.yMin	= iary[ 0 ];
			pcb.Rect_Margin.yMax	= iary[ 1 ];
			break;
		}
		return true;
	}
}
}
