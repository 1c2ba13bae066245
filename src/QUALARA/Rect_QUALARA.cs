namespace QUALARA {
using UnityEngine;

/// <summary>
/// A rectangle object (null means none). The setters follow UnityEngine.Rect: setting xMin
/// keeps xMax, setting width keeps xMin. A flipped rect has a negative width or height.
/// </summary>
public class Rect_QUALARA {
	private float	m_X;
	private float	m_Y;
	private float	m_W;
	private float	m_H;

	public static explicit operator Rect_QUALARA( Rect p_r ){
		Rect_QUALARA	r	= new Rect_QUALARA();
		r.m_X	= p_r.x;
		r.m_Y	= p_r.y;
		r.m_W	= p_r.width;
		r.m_H	= p_r.height;
		return r;
	}

	public Rect Raw {
		get { return new Rect( m_X, m_Y, m_W, m_H ); }
	}

	public float xMin {
		get { return m_X; }
		set { m_W += m_X - value; m_X = value; }
	}
	public float yMin {
		get { return m_Y; }
		set { m_H += m_Y - value; m_Y = value; }
	}
	public float xMax {
		get { return m_X + m_W; }
		set { m_W = value - m_X; }
	}
	public float yMax {
		get { return m_Y + m_H; }
		set { m_H = value - m_Y; }
	}
	public float width {
		get { return m_W; }
		set { m_W = value; }
	}
	public float height {
		get { return m_H; }
		set { m_H = value; }
	}

	//-------------------------------------------------------------------
	// Whole pixels, as written to the area XML
	public int Left		{ get { return P_Round( xMin ); } }
	public int Top		{ get { return P_Round( yMin ); } }
	public int Right	{ get { return P_Round( xMax ); } }
	public int Bottom	{ get { return P_Round( yMax ); } }
	public int W		{ get { return P_Round( m_W ); } }
	public int H		{ get { return P_Round( m_H ); } }

	private static int P_Round( float p_val ){
		return (int)System.Math.Round( p_val );
	}

	//-------------------------------------------------------------------
	// Mirrors in place by swapping xMin and xMax
	public void flipH(){
		m_X	+= m_W;
		m_W	= -m_W;
	}
	// Mirrors in place by swapping yMin and yMax
	public void flipV(){
		m_Y	+= m_H;
		m_H	= -m_H;
	}
}
}
