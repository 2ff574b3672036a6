/*
 * A point on the ground plane used by AgentController: first is world x, second is world z.
 */
public struct Point2d
{
	public double first;
	public double second;

	public Point2d(double first, double second)
	{
		this.first = first;
		this.second = second;
	}
}
