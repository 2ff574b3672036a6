/*
 * Builds the waypoint chain for a flight as a list of RingPosition and shows it through a short
 * window of ring objects. Each generation lays out an optional takeoff roll and climb, then a
 * steered level leg ending at the origin city's edge toward the destination or, for landing, a
 * descent and runway roll. Points are then faced at their successors, the first rings spawned
 * under the terrain and remaining lengths filled in. UpdateRings advances the window or rebuilds
 * the path; a timer chain from Start places and scales a target marker near the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WaypointsGenerator : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the path from the plane's current state: a round trip, or a terrain already named
	/// after the destination, gets a landing path with its destination collider; otherwise the path
	/// ends at the origin city's edge toward the destination.
	/// </summary>
	public void GenerateRingsPositions()
	{
		// Old ring objects go first, since both path builders replace the ring array and would
		// otherwise leave them in the scene.
		this.ClearRings();

		// The terrain name is compared in lower case and trimmed, as destinationCity already is
		// (TGGameManager.Awake).
		bool terrainIsDestination = gameManager.terrain.name.ToLower().Trim().Contains(gameManager.destinationCity);
		if (gameManager.destinationCity == gameManager.originCity || terrainIsDestination)
		{
			this.GenerateLandingPath(false);
			gameManager.CreateDestinationCollider(true);
		}
		else
		{
			this.GenerateOriginCityPath();
			gameManager.CreateDestinationCollider(false);
		}

		// generateCount counts every rebuild, including those UpdateRings triggers when the plane
		// strays.
		this.generateCount++;
		this.updateRingText();
	}

	/// <summary>
	/// With forceLanding set, the takeoff, climb and steered leg are skipped, so rings start at the
	/// final approach point and run down onto the destination runway.
	/// </summary>
	public void GenerateLandingPositions()
	{
		this.ClearRings();
		this.GenerateLandingPath(true);
		gameManager.CreateDestinationCollider(true);

		this.generateCount++;
		this.updateRingText();
	}

	/// <summary>
	/// Path out of the origin city: optional takeoff roll, climb to cruise height, then a level leg
	/// steered to where the ground ends toward the destination, as found by GetCityTravelPosition.
	/// </summary>
	private void GenerateOriginCityPath()
	{
		AgentController agentController = new AgentController(300, 2.665, TGGameManager.currentAirplane.turnRadius);
		this.ringsPositions = new List<RingPosition>();

		float runwayHeight = 0f;
		// Runway markers are found by name with spaces in the runway id turned into underscores;
		// an id "09 L" gives "Runway_09_L_Threshold".
		gameManager.startRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.originRunway.Replace(" ", "_") + "_Threshold");
		// runwayHeight ends as the highest of zero and the runway threshold height, so cruise altitude is
		// measured from the runway and never from below zero.
		if (gameManager.startRunwayStartThreshold.transform.position.y > runwayHeight)
		{
			runwayHeight = gameManager.startRunwayStartThreshold.transform.position.y;
		}

		if (gameManager.planeControl.grounded)
		{
			// The take-off direction is the other threshold under the same runway parent; if none
			// exists otherThreshold stays null and GetQuadMiddle receives null.
			GameObject otherThreshold = null;
			Transform runway = gameManager.startRunwayStartThreshold.transform.parent;
			for (int i = 0; i < runway.childCount; i++)
			{
				if (runway.GetChild(i).name.Contains("Threshold") && runway.GetChild(i).gameObject != gameManager.startRunwayStartThreshold)
				{
					otherThreshold = runway.GetChild(i).gameObject;
					break;
				}
			}
			// Takeoff roll from the plane toward the opposite threshold, capped at
			// distanceToTakeoff; ignoreFirst skips a ring on the plane itself.
			this.ringsPositions.AddRange(
				this.GetPointsBetween(
					gameManager.airplaneTransform.position,
					Vector3.MoveTowards(
						gameManager.airplaneTransform.position,
						Util.GetQuadMiddle(otherThreshold),
						TGGameManager.currentAirplane.distanceToTakeoff),
					true));
		}

		// Climb only when the plane is below runway height plus the airplane's flying altitude.
		float cruiseAltitude = runwayHeight + TGGameManager.currentAirplane.flyingAltitude;
		if (cruiseAltitude - gameManager.airplaneTransform.position.y > 0f)
		{
			// The climb continues from the end of the takeoff roll when there is one, so the two
			// segments join.
			Vector3 climbStart = gameManager.airplaneTransform.position;
			if (this.ringsPositions.Count > 0)
			{
				climbStart = this.ringsPositions[this.ringsPositions.Count - 1].position;
			}

			float climbHeight = runwayHeight + TGGameManager.currentAirplane.flyingAltitude - climbStart.y;
			// Horizontal climb distance from height gain and climb angle in degrees; e.g. a 600 gain at
			// 10 degrees needs about 3403 forward.
			float climbDistance = climbHeight / Mathf.Tan(TGGameManager.currentAirplane.climbRate * Mathf.Deg2Rad);

			// climbEnd lies along the plane's own heading: climbHeight up and climbDistance
			// forward in its local frame.
			Vector3 climbEnd = climbStart + gameManager.airplaneTransform.rotation * new Vector3(0f, climbHeight, climbDistance);
			// ignoreFirst is set only when earlier points exist, so the climb start does not
			// duplicate the last takeoff point.
			this.ringsPositions.AddRange(this.GetPointsBetween(climbStart, climbEnd, this.ringsPositions.Count != 0));
		}

		// The steered leg stays at this one height: the last point's after a climb, else the
		// plane's.
		float height = gameManager.airplaneTransform.position.y;
		if (this.ringsPositions.Count > 0)
		{
			height = this.ringsPositions[this.ringsPositions.Count - 1].position.y;
		}

		DefinitionCity originCity = MenuController.citiesDefinitions.Where(c => c.name.ToLower().Trim() == gameManager.originCity.ToLower().Trim()).First();
		DefinitionCity destinationCity = MenuController.citiesDefinitions.Where(c => c.name.ToLower().Trim() == gameManager.destinationCity.ToLower().Trim()).First();
		
		// Each city's centre is the midpoint of its bounds; the atan2 angle in degrees points from
		// origin centre to destination centre, with the map's second axis becoming world z in
		// GetCityTravelPosition.
		float originCityY = (originCity.top + originCity.bottom) / 2f;
		float originCityX = (originCity.left + originCity.right) / 2f;
		
		float destinationCityY = (destinationCity.top + destinationCity.bottom) / 2f;
		float destinationCityX = (destinationCity.left + destinationCity.right) / 2f;

		float angle = Mathf.Atan2((destinationCityY - originCityY), (destinationCityX - originCityX)) * Mathf.Rad2Deg;
		// With no takeoff or climb, the plane's pose seeds the list, giving GetCityTravelPosition
		// and the steering a start point.
		if(ringsPositions.Count == 0)
		{
			ringsPositions.Add(new RingPosition()
			{
				position = TGGameManager.airplane.transform.position,
				rotation = TGGameManager.airplane.transform.rotation
			});
		}

		RingPosition cityExit = GetCityTravelPosition(ringsPositions[ringsPositions.Count -1], angle);

		Point2d initialPoint;
		if (this.ringsPositions.Count > 0)
		{
			initialPoint = new Point2d(this.ringsPositions[this.ringsPositions.Count - 1].position.x, this.ringsPositions[this.ringsPositions.Count - 1].position.z);
		}
		else
		{
			initialPoint = new Point2d(gameManager.airplaneTransform.position.x, gameManager.airplaneTransform.position.z);
		}
		double heading = gameManager.airplaneTransform.rotation.eulerAngles.y;
		AgentState state = new AgentState();
		state.pos = initialPoint;
		// Turns a Unity yaw (clockwise from +z) into an angle counter-clockwise from +x in the x-z
		// plane: yaw 0 gives 450° ≡ 90°, along +z; yaw 90 gives 360° ≡ 0°, along +x. The goal uses
		// the same conversion.
		state.theta = (360.0 - heading + 90.0) * Mathf.Deg2Rad;
		AgentState goal = new AgentState();
		goal.pos = new Point2d(cityExit.position.x, cityExit.position.z);
		goal.theta = (360.0f - cityExit.rotation.eulerAngles.y + 90.0f) * Mathf.Deg2Rad;
		agentController.SetState(state);
		agentController.SetGoal(goal);
		// The agent steps 0.05 per call until Update returns false; a point is added whenever it
		// is more than ringsDistance (600) in a straight line from the last one added, all at the
		// fixed height.
		Vector2 initialVector = new Vector2((float)state.pos.first, (float)state.pos.second);
		while (agentController.Update(0.05f))
		{
			AgentState state2 = agentController.GetState();
			if (Vector2.Distance(initialVector, new Vector2((float)state2.pos.first, (float)state2.pos.second)) > this.ringsDistance)
			{
				this.ringsPositions.Add(new RingPosition()
				{
					position = new Vector3((float)state2.pos.first, height, (float)state2.pos.second)
				});
				initialVector = new Vector2((float)state2.pos.first, (float)state2.pos.second);
			}
		}
		
		// gameManager.myTransform serves as a scratch transform: placed at each point and turned
		// with LookAt toward the next, its rotation becomes that point's facing. The last point
		// has no successor, so it copies the one before.
		for (int k = 0; k < this.ringsPositions.Count - 1; k++)
		{
			gameManager.myTransform.position = this.ringsPositions[k].position;
			gameManager.myTransform.LookAt(this.ringsPositions[k + 1].position);
			this.ringsPositions[k].rotation = gameManager.myTransform.rotation;
		}
		
		if (this.ringsPositions.Count > 1)
		{
			this.ringsPositions[this.ringsPositions.Count - 1].rotation = this.ringsPositions[this.ringsPositions.Count - 2].rotation;
		}

		// Resets the scratch transform so gameManager's object is not left at the last waypoint.
		gameManager.myTransform.position = Vector3.zero;
		gameManager.myTransform.rotation = Quaternion.Euler(0f, 0f, 0f);

		// Only the first numberOfVisibleRings points get ring objects; slots stay null on shorter
		// paths. Rings are parented to the terrain so they follow it when it moves.
		this.rings = new Ring[this.numberOfVisibleRings];
		if (terrainTransform == null)
		{
			this.terrainTransform = UnityEngine.Object.FindObjectOfType<TerrainScript>().gameObject.GetComponent<Transform>();
		}
		for (int l = 0; l < this.numberOfVisibleRings && l < this.ringsPositions.Count; l++)
		{
			GameObject ringObject = (GameObject)UnityEngine.Object.Instantiate(gameManager.ringPrefab, this.ringsPositions[l].position, this.ringsPositions[l].rotation);
			this.rings[l] = ringObject.GetComponent<Ring>();
			this.rings[l].SetParent(this.terrainTransform);
		}
		// calculateDistance also refreshes the labels; currentRingIndex 0 puts the first ring on
		// the first point.
		this.calculateDistance();
		this.currentRingIndex = 0;
	}

	/// <summary>
	/// Finds where the ground ends along a map direction: starts 10000 out from the given point,
	/// raycasts down from y 20000 to find the last spot still over a collider, and returns it
	/// raised above the hit ground by the start point's height, facing the travel direction.
	/// </summary>
	public RingPosition GetCityTravelPosition(RingPosition from, float angle)
	{
		// Rotating +x by yaw -angle gives (cos angle, 0, sin angle), so angle is measured from +x
		// toward +z.
		Vector3 position = from.position + Quaternion.Euler(0f, angle * -1, 0f) * new Vector3(10000, 0f, 0f);
		// The start point's height becomes the result's altitude above ground.
		float height = position.y;
		position = new Vector3(position.x, 20000f, position.z);

		RaycastHit hitInfo;
		// Coarse-to-fine search: step forward while the ray hits, reverse and halve, step back
		// until it hits, reverse and halve. Offsets run 500, -250, 125, then -62.5, 31.25; the
		// check after each pass's second halving stops at 31.25, under 100.
		float offset = 500f;
		while (true)
		{
			while (Physics.Raycast(position, Vector3.down, out hitInfo))
			{
				position += Quaternion.Euler(0f, angle * -1, 0f) * new Vector3(offset, 0f, 0f);
			}
			offset /= -2;
			position += Quaternion.Euler(0f, angle * -1, 0f) * new Vector3(offset, 0f, 0f);

			while (!Physics.Raycast(position, Vector3.down, out hitInfo))
			{
				position += Quaternion.Euler(0f, angle * -1, 0f) * new Vector3(offset, 0f, 0f);
			}

			offset /= -2;
			position += Quaternion.Euler(0f, angle * -1, 0f) * new Vector3(offset, 0f, 0f);

			if(offset < 100)
			{
				break;
			}
		}
		
		// hitInfo is from the last raycast, which hit, 31.25 behind the final position; the height
		// is that ground plus the saved start height.
		position = new Vector3(position.x, hitInfo.point.y + height, position.z);
		// Yaw -angle + 90 turns +z onto (cos angle, 0, sin angle), so the rotation faces the way
		// the search moved.
		RingPosition retorno = new RingPosition()
		{
			position = position,
			rotation = Quaternion.Euler(0f, angle * -1 + 90f, 0f)
		};
		return retorno;
	}

	/// <summary>
	/// Landing path onto the destination runway. Without forceLanding it may add a takeoff roll, a
	/// 1000 straight-ahead leg for goToDestinationCity, a climb and a steered leg to the final
	/// approach point; with forceLanding only the descent and the destination runway roll remain.
	/// </summary>
	private void GenerateLandingPath(bool forceLanding)
	{
		AgentController agentController = new AgentController(300, 2.665, TGGameManager.currentAirplane.turnRadius);
		this.ringsPositions = new List<RingPosition>();
		float runwayHeight = 0f;
		gameManager.startRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.originRunway.Replace(" ", "_") + "_Threshold");
		// The destination marker prefers the "_FDMK" object and falls back to "_Threshold".
		gameManager.endRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.destRunway.Replace(" ", "_") + "_FDMK");
		if (gameManager.endRunwayStartThreshold == null)
		{
			gameManager.endRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.destRunway.Replace(" ", "_") + "_Threshold");
		}
		// runwayHeight ends as the highest of zero and both markers' heights, so cruise altitude
		// is measured from the higher runway.
		if (gameManager.startRunwayStartThreshold != null) {
			if (gameManager.startRunwayStartThreshold.transform.position.y > runwayHeight)
			{
                runwayHeight = gameManager.startRunwayStartThreshold.transform.position.y;
			}
        }
        if (gameManager.endRunwayStartThreshold.transform.position.y > runwayHeight)
        {
               runwayHeight = gameManager.endRunwayStartThreshold.transform.position.y;
        }

        // The takeoff roll needs a grounded plane, no goToDestinationCity and a start marker
        // found.
        if (!forceLanding && gameManager.planeControl.grounded && !TGGameManager.goToDestinationCity && gameManager.startRunwayStartThreshold != null)
		{
			GameObject startOtherThreshold = null;
			Transform startRunway = gameManager.startRunwayStartThreshold.transform.parent;
			for (int i = 0; i < startRunway.childCount; i++)
			{
				if (startRunway.GetChild(i).name.Contains("Threshold") && startRunway.GetChild(i).gameObject != this.gameManager.startRunwayStartThreshold)
				{
					startOtherThreshold = startRunway.GetChild(i).gameObject;
					break;
				}
			}
			this.ringsPositions.AddRange(this.GetPointsBetween(gameManager.airplaneTransform.position, Vector3.MoveTowards(this.gameManager.airplaneTransform.position, Util.GetQuadMiddle(startOtherThreshold), TGGameManager.currentAirplane.distanceToTakeoff), true));
		}

		if (!forceLanding && TGGameManager.goToDestinationCity)
		{
			// The target is 1000 ahead; GetPointsBetween makes 1000/600 = 1 step of 1000, so with
			// ignoreFirst a single point lands 1000 in front of the plane.
			Vector3 vector = gameManager.airplaneTransform.position + gameManager.airplaneTransform.rotation * Vector3.forward * 1000f;
			this.ringsPositions.AddRange(this.GetPointsBetween(gameManager.airplaneTransform.position, Vector3.MoveTowards(gameManager.airplaneTransform.position, vector, 1000f), true));
		}

		if (!forceLanding)
		{
			float cruiseAltitude = runwayHeight + TGGameManager.currentAirplane.flyingAltitude;
			if (cruiseAltitude - this.gameManager.airplaneTransform.position.y > 0f)
			{
				Vector3 climbStart = gameManager.airplaneTransform.position;
				if (this.ringsPositions.Count > 0)
				{
					climbStart = this.ringsPositions[this.ringsPositions.Count - 1].position;
				}
				float climbHeight = runwayHeight + TGGameManager.currentAirplane.flyingAltitude - climbStart.y;
				float climbDistance = climbHeight / Mathf.Tan(TGGameManager.currentAirplane.climbRate * Mathf.Deg2Rad);
				Vector3 climbEnd = climbStart + gameManager.airplaneTransform.rotation * new Vector3(0f, climbHeight, climbDistance);
				this.ringsPositions.AddRange(this.GetPointsBetween(climbStart, climbEnd, this.ringsPositions.Count != 0));
			}
		}

		// After a climb this is cruise level; under forceLanding the list is empty here, so it is
		// the plane's own height.
		float height = gameManager.airplaneTransform.position.y;
		if (this.ringsPositions.Count > 0)
		{
			height = this.ringsPositions[this.ringsPositions.Count - 1].position.y;
		}

		// The final approach point depends on this height, and the steered leg aims at it with a
		// runway-aligned heading.
		RingPosition finalApproachPosition = GetFinalApproachPosition(this.gameManager.endRunwayStartThreshold, height);

		if (!forceLanding)
		{
			Point2d initialPoint;
			if (this.ringsPositions.Count > 0)
			{
				initialPoint = new Point2d(this.ringsPositions[this.ringsPositions.Count - 1].position.x, this.ringsPositions[this.ringsPositions.Count - 1].position.z);
			}
			else
			{
				initialPoint = new Point2d(gameManager.airplaneTransform.position.x, gameManager.airplaneTransform.position.z);
			}
			double heading = gameManager.airplaneTransform.rotation.eulerAngles.y;
			AgentState state = new AgentState();
			state.pos = initialPoint;
			state.theta = (360.0 - heading + 90.0) * Mathf.Deg2Rad;
			AgentState goal = new AgentState();
			goal.pos = new Point2d(finalApproachPosition.position.x, finalApproachPosition.position.z);
			goal.theta = (360.0f - finalApproachPosition.rotation.eulerAngles.y + 90.0f) * Mathf.Deg2Rad;
			agentController.SetState(state);
			agentController.SetGoal(goal);
			Vector2 initialVector = new Vector2((float)state.pos.first, (float)state.pos.second);
			while (agentController.Update(0.05f))
			{
				AgentState state2 = agentController.GetState();
				if (Vector2.Distance(initialVector, new Vector2((float)state2.pos.first, (float)state2.pos.second)) > this.ringsDistance)
				{
					this.ringsPositions.Add(new RingPosition()
					{
						position = new Vector3((float)state2.pos.first, height, (float)state2.pos.second)
					});
					initialVector = new Vector2((float)state2.pos.first, (float)state2.pos.second);
				}
			}
		}

		// Descent: evenly spaced points from the final approach point to the middle of the
		// destination marker's quad.
		this.ringsPositions.AddRange(
			this.GetPointsBetween(
				finalApproachPosition.position,
				Util.GetQuadMiddle(this.gameManager.endRunwayStartThreshold),
				true));
		// The opposite threshold is matched by name against the "_Threshold" marker rather than by
		// object, since endRunwayStartThreshold may be the "_FDMK" object; this keeps the
		// destination's own threshold from being picked.
		GameObject endOtherThreshold = null;
		Transform endRunway = this.gameManager.endRunwayStartThreshold.transform.parent;
		for (int j = 0; j < endRunway.childCount; j++)
		{
			if (endRunway.GetChild(j).name.Contains("Threshold") && endRunway.GetChild(j).name != "Runway_" + TGGameManager.currentMission.destRunway.Replace(" ", "_") + "_Threshold")
			{
				endOtherThreshold = endRunway.GetChild(j).gameObject;
				break;
			}
		}
		// Runway roll from the marker's middle toward the other threshold, up to twice
		// distanceToTakeoff.
		this.ringsPositions.AddRange(
			this.GetPointsBetween(
				Util.GetQuadMiddle(this.gameManager.endRunwayStartThreshold),
				Vector3.MoveTowards(
					Util.GetQuadMiddle(this.gameManager.endRunwayStartThreshold),
					Util.GetQuadMiddle(endOtherThreshold),
					TGGameManager.currentAirplane.distanceToTakeoff * 2f),
				true));

		for (int k = 0; k < this.ringsPositions.Count - 1; k++)
		{
			this.gameManager.myTransform.position = this.ringsPositions[k].position;
			this.gameManager.myTransform.LookAt(this.ringsPositions[k + 1].position);
			this.ringsPositions[k].rotation = this.gameManager.myTransform.rotation;
		}
		if (this.ringsPositions.Count > 1)
		{
			this.ringsPositions[this.ringsPositions.Count - 1].rotation = this.ringsPositions[this.ringsPositions.Count - 2].rotation;
		}
		this.gameManager.myTransform.position = Vector3.zero;
		this.gameManager.myTransform.rotation = Quaternion.Euler(0f, 0f, 0f);


		// Here the terrain is looked up fresh rather than through the cached terrainTransform.
		this.rings = new Ring[this.numberOfVisibleRings];
		Transform terrain = UnityEngine.Object.FindObjectOfType<TerrainScript>().gameObject.GetComponent<Transform>();
		for (int l = 0; l < this.numberOfVisibleRings && l < this.ringsPositions.Count; l++)
		{
			GameObject ringObject = (GameObject)UnityEngine.Object.Instantiate(gameManager.ringPrefab, this.ringsPositions[l].position, this.ringsPositions[l].rotation);
			this.rings[l] = ringObject.GetComponent<Ring>();
			this.rings[l].SetParent(terrain);
		}

		this.calculateDistance();
		this.currentRingIndex = 0;
	}

	/// <summary>
	/// Polls every 0.1 s, starting after 2.1 s, until a path and terrain exist to place the target
	/// marker.
	/// </summary>
	private void Start()
	{
		InvokeRepeating("updateTargetMission", 2.1f, 0.1f);
	}

	/// <summary>
	/// Re-reads the terrain each poll; once a path exists and no target does, the target is spawned
	/// once, then the poll cancels itself and starts the size and visibility timers.
	/// </summary>
	private void updateTargetMission()
	{
		TerrainScript script = UnityEngine.Object.FindObjectOfType<TerrainScript>();
		if(script != null)
		{
			this.terrainTransform = script.gameObject.GetComponent<Transform>();
		}

		if (this.terrainTransform != null && this.ringsPositions != null && this.target == null)
		{
			this.targetMissionPrefab = (GameObject)Resources.Load("AircraftCreator/TargetMission/TargetMission");

			this.target = (GameObject)UnityEngine.Object.Instantiate(this.targetMissionPrefab);

			// The target sits on the second-to-last point for paths of more than four points, else
			// on the last.
			int idx = ringsPositions.Count > 4 ? 2 : 1;
			Vector3 position = this.ringsPositions[this.ringsPositions.Count - idx].position;
			// Offset by the terrain's current x and z, then parented to it, so later terrain moves
			// carry it along.
			position.x += this.terrainTransform.position.x;
			position.z += this.terrainTransform.position.z;

			this.target.transform.position = position;
			this.target.transform.parent = this.terrainTransform;
			InvokeRepeating("updateTargetSize", 0.1f, 0.5f);
			InvokeRepeating("updateTargetVisibility", 1f, 5f);
			CancelInvoke("updateTargetMission");
		}
	}

	private void updateTargetVisibility()
	{
		// Measured from the world origin; updateTargetSize reads the same stored value.
		distanceToAirplane = Vector3.Distance(target.transform.position, Vector3.zero);
		
		// Hidden while grounded or within 1000, shown otherwise; SetActive runs only when
		// targetActive changes.
		if (this.gameManager.planeControl.grounded)
		{
			if(targetActive)
			{
				targetActive = false;
				target.SetActive(targetActive);
			}
		} else
		{
			if (distanceToAirplane < 1000)
			{
				if(targetActive)
				{
					targetActive = false;
					target.SetActive(targetActive);
				}
			} else
			{
				if(!targetActive)
				{
					targetActive = true;
					target.SetActive(targetActive);
				}
			} 
		}
	}

	/// <summary>
	/// Eases the target's height every 0.5 s toward (plane height + 100) / 100 × a factor of 15,
	/// 10, 5 or 1 for distances past 15000, 10000, 5000 or less. Each call moves 0.1, snapping
	/// within 0.2: plane at 900 and distance 12000 give a goal of 100, so height 50 becomes 50.1.
	/// </summary>
	private void updateTargetSize()
	{
		float escalaDesejada = this.gameManager.planeControl.transform.position.y + 100;
		float modifier = 0.1f;
		Vector3 targetScale = this.target.transform.localScale;
		int distanceFactor = distanceToAirplane > 15000 ? 15 : (distanceToAirplane > 10000 ? 10 : (distanceToAirplane > 5000 ? 5 : 1)); 
		escalaDesejada = escalaDesejada / 100 * distanceFactor;
		float newScale = targetScale.y > escalaDesejada ? targetScale.y - modifier : targetScale.y + modifier;
		newScale = Mathf.Abs(newScale - escalaDesejada) < (modifier * 2) ? escalaDesejada : newScale;

		distanceToAirplane = distanceToAirplane <= 0 ? 1 : distanceToAirplane;
		// Height never drops below 1; width is a quarter of height and depth is left unchanged.
		newScale = newScale <= 1 ? 1 : newScale;
		
		targetScale.x = newScale/4;
		targetScale.y = newScale;
		this.target.transform.localScale = targetScale;
	}

	/// <summary>
	/// Sets each point's distance to the path length from it to the last point, summing segments
	/// backward: three points 600 apart give 1200, 600, 0. The list must hold at least one point.
	/// </summary>
	private void calculateDistance()
	{
		float distanceToEnd = 0f;
		this.ringsPositions[this.ringsPositions.Count - 1].distance = 0f;
		for (int i = this.ringsPositions.Count - 2; i > -1; i--)
		{
			this.ringsPositions[i].distance = Vector3.Distance(this.ringsPositions[i].position, this.ringsPositions[i + 1].position) + distanceToEnd;
			distanceToEnd = this.ringsPositions[i].distance;
		}
		this.updateRingText();
	}

    /// <summary>
    /// Writes the "Distance to Airport" labels on visible rings; errors are logged rather than
    /// thrown, and null rings or positions are skipped with a log.
    /// </summary>
    private void updateRingText()
    {
        int j = 0;
        try
        {
            for (j = 0; j < this.rings.Length; j++)
            {
                if (this.rings[j] == null)
                {
                    Debug.LogError("ring estava nulo");
                    continue;
                }

                // Slot j reads the distance of the point one past currentRingIndex + j; only
                // indices below Count - 1 pass, so the last point is never read.
                int nextIndex = this.currentRingIndex + 1 + j;
                if (nextIndex < this.ringsPositions.Count - 1)
                {
                    if (nextIndex < 0)
                    {
                        Debug.LogError("nextindex estava menor q 0");
                        continue;
                    }
                    else if (nextIndex >= this.ringsPositions.Count)
                    {
                        Debug.LogError("nextindex estava maior q o maximo");
                        continue;
                    }
                    if (this.ringsPositions[nextIndex] == null)
                    {
                        Debug.LogError("ringspositions estava null no nextindex");
                        continue;
                    }

                    // Truncated to whole kilometres: 5999 gives 5.
                    int kilometres = (int)(this.ringsPositions[nextIndex].distance / 1000f);

                    bool showLabel = j < 2;
                    // Within 5 km on a round trip or goToDestinationCity, the point's stored
                    // position becomes (0, -1000, 0), which changes where a later SetPosition step
                    // moves a ring onto it.
                    if (kilometres <= 5)
                    {
                        if (this.gameManager.destinationCity == gameManager.originCity || TGGameManager.goToDestinationCity)
                        {
                            this.ringsPositions[nextIndex].position = new Vector3(0f, -1000f, 0f);
                        }

                    }
                    // A label shows only on the first two slots, on rings more than 50 above the
                    // corrected altimeter reference, and at 2 km or more.
                    showLabel = showLabel && this.rings[j].transform.position.y - TGPlaneControl.altimeterCorrection > 50f;

                    showLabel = kilometres > 1 && showLabel;

                    RingDescription description = rings[j].GetComponent<RingDescription>();
                    if (description != null)
                    {
                        if (showLabel)
                        {
							description.textMeshTitulo.text = "Distance to Airport";
                            description.textMeshValor.text = kilometres.ToString() + " km";
                        } else
                        {
                            description.textMeshTitulo.text = string.Empty;
                            description.textMeshValor.text = string.Empty;
                        }

                    }
                    else
                    {
                        Debug.LogError("descricao estava nula");
                    }
                }

                if (j > 10)
                {
                    break;
                }
            }
        } catch(Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

	/// <summary>
	/// Spawn pose at the destination city's edge: GetCityTravelPosition searches from the
	/// destination runway marker at flyingAltitude along the map direction from destination centre
	/// toward origin centre. Also sets endRunwayStartThreshold.
	/// </summary>
	public RingPosition GetSecondCityAirplaneSpawnPosition()
	{
		DefinitionCity originCity = MenuController.citiesDefinitions.Where(c => c.name.ToLower().Trim() == gameManager.originCity.ToLower().Trim()).First();
		DefinitionCity destinationCity = MenuController.citiesDefinitions.Where(c => c.name.ToLower().Trim() == gameManager.destinationCity.ToLower().Trim()).First();

		float originCityY = (originCity.top + originCity.bottom) / 2f;
		float originCityX = (originCity.left + originCity.right) / 2f;

		float destinationCityY = (destinationCity.top + destinationCity.bottom) / 2f;
		float destinationCityX = (destinationCity.left + destinationCity.right) / 2f;

		float angle = Mathf.Atan2((originCityY - destinationCityY), (originCityX - destinationCityX)) * Mathf.Rad2Deg;

		gameManager.endRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.destRunway.Replace(" ", "_") + "_FDMK");
		if (gameManager.endRunwayStartThreshold == null)
		{
			gameManager.endRunwayStartThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.destRunway.Replace(" ", "_") + "_Threshold");
		}
		return GetCityTravelPosition(new RingPosition() { position = new Vector3(gameManager.endRunwayStartThreshold.transform.position.x, TGGameManager.currentAirplane.flyingAltitude, gameManager.endRunwayStartThreshold.transform.position.z), rotation = gameManager.endRunwayStartThreshold.transform.rotation }, angle);
	}

	/// <summary>
	/// Destroys ring objects in reverse; a null or empty array returns early. Exceptions are
	/// swallowed, which covers null slots left when a path had fewer points than rings.
	/// </summary>
	private void ClearRings()
	{
		if (this.rings == null || this.rings.Length == 0)
		{
			return;
		}
		for (int i = this.rings.Length - 1; i > -1; i--)
		{
			try
			{
				this.rings[i].Destroy();
			}
			catch
			{
			}
		}

		this.ringsPositions = new List<RingPosition>();
		this.rings = new Ring[0];
	}

	/// <summary>
	/// Called repeatedly; acts once per updateRingsDelay (1 s) of accumulated frame time. Needs at
	/// least two non-null rings.
	/// </summary>
	public void UpdateRings()
	{
		this.updateRingsTime += Time.deltaTime;
		if (this.updateRingsTime > this.updateRingsDelay)
		{
			// Squared distances skip square roots; the stray check compares with
			// metersToRecalculateGPS squared, 3000² = 9,000,000.
			this.ring1Distance = (this.gameManager.airplaneTransform.position - this.rings[0].myTransform.position).sqrMagnitude;
			this.ring2Distance = (this.gameManager.airplaneTransform.position - this.rings[1].myTransform.position).sqrMagnitude;
			// The plane is nearer the second ring than the first, so the window advances one
			// point.
			if (this.ring2Distance < this.ring1Distance)
			{
				this.currentRingIndex++;
				for (int i = 0; i < this.rings.Length; i++)
				{
					if (i+this.currentRingIndex < this.ringsPositions.Count) {
						// Each ring moves by the step between consecutive points rather than to
						// the stored point, keeping any offset gained from its terrain parent;
						// rings past the end of the list stay put.
						this.rings[i].SetPosition(this.ringsPositions[i + this.currentRingIndex - 1], this.ringsPositions[i + this.currentRingIndex]);
					}
				}
				this.updateRingText();
			}
			else if (this.ring1Distance > this.metersToRecalculateGPS * this.metersToRecalculateGPS)
			{
				// Too far from the current ring, so the whole path is rebuilt from the plane's
				// present state.
				this.GenerateRingsPositions();
			}
			this.updateRingsTime = 0f;
		}
	}

	/// <summary>
	/// Splits start–end into evenly spaced points no closer than ringsDistance: length 1500 gives
	/// 1500/600 = 2 steps of 750, so points at 0, 750 and 1500. ignoreFirst drops the start point
	/// and shrinks the array by one. Rotations are left for the caller.
	/// </summary>
	private RingPosition[] GetPointsBetween(Vector3 start, Vector3 end, bool ignoreFirst = false)
	{
		float length = Vector3.Distance(start, end);
		// Under ringsDistance steps is 0, so stepLength becomes infinity and MoveTowards jumps straight
		// to end.
		int steps = (int)(length / this.ringsDistance);
		float stepLength = length / steps;
		steps++;
		if (steps < 2)
		{
			steps = 2;
		}
		RingPosition[] array = new RingPosition[steps - (ignoreFirst ? 1 : 0)];
		Vector3 point = start;
		for (int i = 0; i < steps; i++)
		{
			if (i != 0 || (i == 0 && !ignoreFirst))
			{
				array[i - (ignoreFirst ? 1 : 0)] = new RingPosition
				{
					position = point
				};
			}
			point = Vector3.MoveTowards(point, end, stepLength);
		}
		return array;
	}

	/// <summary>
	/// Finds where the descent starts: back from the marker's quad middle along its yaw + 270, at
	/// half the climb angle, raised by the height to lose; a 600 loss at climbRate 10 (5°) needs
	/// 600 / tan 5° ≈ 6858 forward. A marker above currentHeight returns its own pose.
	/// </summary>
	public RingPosition GetFinalApproachPosition(GameObject endRunwayStartThreshold, float currentHeight)
	{
		RingPosition ringPositionFinal = new RingPosition();
		float heightDifference = endRunwayStartThreshold.transform.position.y - currentHeight;
		if (heightDifference > 0)
		{
			return new RingPosition()
			{
				position = endRunwayStartThreshold.transform.position,
				rotation = endRunwayStartThreshold.transform.rotation
			};
		}
		heightDifference = heightDifference * -1f;
		Vector3 middleQuad = Util.GetQuadMiddle(endRunwayStartThreshold);
		Quaternion rotation = Quaternion.Euler(
				endRunwayStartThreshold.transform.rotation.eulerAngles.x,
				endRunwayStartThreshold.transform.rotation.eulerAngles.y + 270f,
				endRunwayStartThreshold.transform.rotation.eulerAngles.z);
		float approachDistance = heightDifference / Mathf.Tan((TGGameManager.currentAirplane.climbRate / 2f) * Mathf.Deg2Rad);
		Vector3 position = middleQuad + rotation * new Vector3(0f, heightDifference, approachDistance);
		ringPositionFinal.position = position;
		// Yaw + 90 is opposite the yaw + 270 offset direction, so the point faces back toward the
		// runway.
		ringPositionFinal.rotation = Quaternion.Euler(
			endRunwayStartThreshold.transform.rotation.eulerAngles.x,
			endRunwayStartThreshold.transform.rotation.eulerAngles.y + 90f,
			endRunwayStartThreshold.transform.rotation.eulerAngles.z);
		return ringPositionFinal;
	}

	[HideInInspector]
	public TGGameManager gameManager;

	/// <summary>
	/// Time accumulated since the last UpdateRings check.
	/// </summary>
	private float updateRingsTime;

	/// <summary>
	/// Squared distances from the plane to the first two rings.
	/// </summary>
	private float ring1Distance;

	private float ring2Distance;

	/// <summary>
	/// Index in ringsPositions of the point the first ring occupies.
	/// </summary>
	private int currentRingIndex;

	/// <summary>
	/// Ring window of length numberOfVisibleRings; slots may be null on short paths.
	/// </summary>
	private Ring[] rings;

	/// <summary>
	/// The whole generated path, replaced on each generation.
	/// </summary>
	[HideInInspector]
	public List<RingPosition> ringsPositions;

	private int numberOfVisibleRings = 5;

	private float metersToRecalculateGPS = 3000f;

	/// <summary>
	/// Spacing for GetPointsBetween and for points added along the steered leg.
	/// </summary>
	private float ringsDistance = 600f;

	/// <summary>
	/// Terrain the rings and target are parented to; cached, and refreshed by updateTargetMission.
	/// </summary>
	private Transform terrainTransform;

	[HideInInspector]
	public int generateCount;

	private GameObject targetMissionPrefab;
	private GameObject target;
	/// <summary>
	/// Last distance from the world origin measured by updateTargetVisibility.
	/// </summary>
	private float distanceToAirplane = 0;
	
	private float updateRingsDelay = 1f;

	private bool targetActive = true;
}
