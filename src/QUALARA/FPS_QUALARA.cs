namespace QUALARA {
using UnityEngine;

/// <summary>
/// Frames per second, sampled over Interval seconds of game time.
/// </summary>
public class FPS_QUALARA {
	private const float	Interval	= 0.5f;

	private float		m_FPS;
	private float		m_Time		= -1;			// start of the current sample
	private int			m_Frames;

	public float FPS {
		get { return m_FPS; }
	}

	// Call once a frame; true when a new sample is ready
	public bool Framemove(){
		float	now	= Time.time;
		if( m_Time < 0 ){
			m_Time	= now;
			return false;
		}
		++m_Frames;
		float	dt	= now - m_Time;
		if( dt < Interval ){
			return false;
		}
		m_FPS		= m_Frames / dt;
		m_Frames	= 0;
		m_Time		= now;
		return true;
	}
}
}
