/*
 * A 2-D steering agent that flies at a constant speed and cannot turn tighter than its turn
 * radius (the larger of the given radius and speed / maxTurnRate). On the first Update after
 * SetState/SetGoal it plans the shortest turn-straight-turn path that ends on the goal pose; each
 * Update then moves it speed * dt along that path and returns false once it has arrived.
 */
using System;

public class AgentController
{
	private double speed;
	private double turnRadius;
	private AgentState state;
	private AgentState goal;
	private bool planned;
	/** Path: three pieces, each a turn (1 left, -1 right) or straight (0), lengths in world units **/
	private int[] turns = new int[3];
	private double[] lengths = new double[3];
	private int piece;

	public AgentController(double speed, double maxTurnRate, double turnRadius)
	{
		this.speed = speed;
		this.turnRadius = Math.Max(turnRadius, speed / maxTurnRate);
	}

	public void SetState(AgentState state)
	{
		this.state = state;
		planned = false;
	}

	public void SetGoal(AgentState goal)
	{
		this.goal = goal;
		planned = false;
	}

	public AgentState GetState()
	{
		return state;
	}

	public bool Update(double dt)
	{
		if (!planned)
		{
			Plan();
			planned = true;
		}
		double step = speed * dt;
		while (step > 0 && piece < 3)
		{
			double ds = Math.Min(step, lengths[piece]);
			Move(turns[piece], ds);
			lengths[piece] -= ds;
			step -= ds;
			if (lengths[piece] <= 0)
			{
				piece++;
			}
		}
		return piece < 3;
	}

	private void Move(int turn, double ds)
	{
		double theta = state.theta;
		if (turn == 0)
		{
			state.pos.first += ds * Math.Cos(theta);
			state.pos.second += ds * Math.Sin(theta);
		}
		else
		{
			double theta2 = theta + turn * ds / turnRadius;
			state.pos.first += turn * turnRadius * (Math.Sin(theta2) - Math.Sin(theta));
			state.pos.second += turn * turnRadius * (Math.Cos(theta) - Math.Cos(theta2));
			state.theta = theta2;
		}
	}

	/// <summary>
	/// Picks the shortest of the LSL, RSR, LSR and RSL Dubins paths, in units of the turn radius.
	/// LSL and RSR always exist, so a path is always found.
	/// </summary>
	private void Plan()
	{
		double dx = goal.pos.first - state.pos.first;
		double dy = goal.pos.second - state.pos.second;
		double d = Math.Sqrt(dx * dx + dy * dy) / turnRadius;
		double phi = Math.Atan2(dy, dx);
		double a = Mod2Pi(state.theta - phi);
		double b = Mod2Pi(goal.theta - phi);
		double sa = Math.Sin(a), sb = Math.Sin(b), ca = Math.Cos(a), cb = Math.Cos(b), cab = Math.Cos(a - b);
		double best = double.MaxValue;
		double t, p, p2;

		p2 = 2 + d * d - 2 * cab + 2 * d * (sa - sb);
		t = Math.Atan2(cb - ca, d + sa - sb);
		Choose(1, 1, Mod2Pi(t - a), Math.Sqrt(p2), Mod2Pi(b - t), ref best);

		p2 = 2 + d * d - 2 * cab + 2 * d * (sb - sa);
		t = Math.Atan2(ca - cb, d - sa + sb);
		Choose(-1, -1, Mod2Pi(a - t), Math.Sqrt(p2), Mod2Pi(t - b), ref best);

		p2 = -2 + d * d + 2 * cab + 2 * d * (sa + sb);
		if (p2 >= 0)
		{
			p = Math.Sqrt(p2);
			t = Math.Atan2(-ca - cb, d + sa + sb) - Math.Atan2(-2, p);
			Choose(1, -1, Mod2Pi(t - a), p, Mod2Pi(t - b), ref best);
		}

		p2 = -2 + d * d + 2 * cab - 2 * d * (sa + sb);
		if (p2 >= 0)
		{
			p = Math.Sqrt(p2);
			t = Math.Atan2(ca + cb, d - sa - sb) - Math.Atan2(2, p);
			Choose(-1, 1, Mod2Pi(a - t), p, Mod2Pi(b - t), ref best);
		}
		piece = 0;
	}

	private void Choose(int first, int last, double t, double p, double q, ref double best)
	{
		if (t + p + q < best)
		{
			best = t + p + q;
			turns[0] = first;
			turns[1] = 0;
			turns[2] = last;
			lengths[0] = t * turnRadius;
			lengths[1] = p * turnRadius;
			lengths[2] = q * turnRadius;
		}
	}

	private static double Mod2Pi(double angle)
	{
		return angle - 2 * Math.PI * Math.Floor(angle / (2 * Math.PI));
	}
}
