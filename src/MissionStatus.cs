/*
 * State of one mission for one airplane, saved as an int under "<airplane>_<mission>". A mission
 * never saved reads 1, which is Locked.
 */
public enum MissionStatus
{
	Unlocked = 0,
	Locked = 1,
	Done = 2,
}
