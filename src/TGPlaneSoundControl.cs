/*
 * Drives the aircraft's looping wind, rolling, stall and passenger sounds from flight state,
 * polling ten times a second rather than every frame. Start finds the sibling wheel, plane and
 * aircraft-info components and starts the loops. After that, updateAudios only changes volume and
 * pitch, so the sources must be assigned in the inspector before Start runs. The explosion loop is
 * started and stopped from outside through its two public methods.
 */
using UnityEngine;

public class TGPlaneSoundControl : MonoBehaviour
{
	
	public AudioSource Wind;
	public AudioSource Roll;
	public AudioSource Stall;
	public AudioSource Passanger;
	public AudioSource PassangerScreaming;
	public AudioSource Explosion;
	public AudioSource SeatBelt;
	public TGAerodynamicElement StressSoure;
	public float stallAngle;
	public TGWheelsManager wheelsManager;
	public TGPlaneControl planeControl;
	
	private AircraftInfo info;

    Transform planeTransform;
	int i;
	
	public bool OnGround = false;
	
	void Start()
	{		
		wheelsManager = GetComponent<TGWheelsManager> ();
		planeControl = GetComponent<TGPlaneControl>();
        info = GetComponent<AircraftInfo>();
        planeTransform = planeControl.gameObject.transform;

        Wind.Play();
        Roll.Play();
        Stall.Play();
        // Passanger is played only when PassangerScreaming is assigned, and updateAudios follows
        // the same test, so the two must be set together.
        if(this.PassangerScreaming != null)
        {
            Passanger.Play();
            PassangerScreaming.Play();
        }

        // The first call comes after 0.1 s and then every 0.1 s. The screaming fade steps 0.1 per
        // call, so a full fade takes ten calls, about one second.
        InvokeRepeating("updateAudios", 0.1f, 0.1f);
        
	}	
	
	public void playExplosionSound()
	{
		Explosion.Play();
		Explosion.volume = 1;
		Explosion.loop = true;
	}
	
	public void StopExplosionSound()
	{
		Explosion.Stop();
	}
	
	public void updateAudios()
	{
		OnGround = wheelsManager.grounded;
		
		float speed = planeControl.Speed;
		// Speed is capped at 100 so that wind volume maps linearly onto 0..1. For example, speed
		// 250 gives volume 1 and speed 40 gives 0.4.
		speed = speed > 100 ? 100 : speed;
		
		Wind.volume = speed / 100;

        // For these two aircraft types, wind is quartered or halved and heard only in the cockpit
        // or passenger view. Every other type plays wind only from outside views.
        if(info.aircraftType == AircraftBuilder.AircraftPadrao.CessnaC172)
        {
            Wind.volume = Wind.volume / 4;
            Wind.volume = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? Wind.volume : 0;

        } else if (info.aircraftType == AircraftBuilder.AircraftPadrao.WW2)
        {
            Wind.volume = Wind.volume / 2;
            Wind.volume = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? Wind.volume : 0;

        } else
        {
            Wind.volume = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? 0 : Wind.volume;
            // Converts roll from 0..360 to -180..180, so a magnitude above 90 means the aircraft
            // is beyond knife-edge. For example, 250 becomes -110, which starts the screaming.
            float angleZ = (planeTransform.eulerAngles.z >= 180) ? planeTransform.eulerAngles.z - 360 : planeTransform.eulerAngles.z;
            if (this.PassangerScreaming != null)
            {
                bool screaming = Mathf.Abs(angleZ) >  90 && (GameCamera.isCameraPassanger || GameCamera.isCameraCockpit);
                float v = this.PassangerScreaming.volume;
                float step = 0.1f;
                v = screaming ? (v < 1 ? v+step : 1) : (v > 0 ? v-step : 0);
                this.PassangerScreaming.volume = v;

                // Passanger is silent in the cockpit and outside views. In the passenger view it
                // drops as the screaming rises, so the two crossfade.
                this.Passanger.volume = GameCamera.isCameraCockpit ? 0 : (GameCamera.isCameraPassanger ? (screaming ? 1 - v : 1) : 0);
            }
        }

        if (OnGround)
		{
			// Roll volume rises 0.1 per unit of speed and is then capped at 0.8, which is reached
			// at speed 8.
			Roll.volume = (planeControl.Speed*10) / 100;
		} else
		{
			Roll.volume = 0;
		}

        Roll.volume = Roll.volume > 0.8f ? 0.8f : Roll.volume;
        Roll.pitch = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? 0.8f : 1;

		// The stall sound needs both an angle of attack above stallAngle and IAS above 5, so a
		// slow aircraft with a high nose stays silent.
		if (planeControl.AngleOfAttack > stallAngle  && planeControl.IAS > 5)
        {
			Stall.volume = 1;
		}
        else
        {
			Stall.volume = 0;
		}
	}
}
