/*
 * Pose of an AgentController: pos on the ground plane and theta, the heading in radians measured
 * counter-clockwise from the first axis.
 */
public struct AgentState
{
	public Point2d pos;
	public double theta;
}
