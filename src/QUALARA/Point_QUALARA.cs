/*
 * Holds a mutable pair of integer coordinates, X and Y, both 0 when new.
 */
namespace QUALARA {

public class Point_QUALARA {
	public int	X;
	public int	Y;
}
}
