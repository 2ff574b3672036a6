/*
 * Runs every engine of the aircraft each physics step. Each engine's rate spools toward the shared
 * throttle, that rate becomes thrust applied at the engine's position, and three looping sounds
 * per engine are mixed by the camera's bearing. Start caches each engine's sources from named
 * children, aims at the scene's GameCamera and turns the engines on. turnEngineOff and
 * turnStarterOn drive self-rescheduling Invoke fades through minimumVolume, which FixedUpdate uses
 * while canUpdateVolume is false. isAicraftDestroyed overrides everything with a fixed quiet mix.
 */
using UnityEngine;

public class TGEnginesManager : MonoBehaviour
{
	
	
	public TGEngine[] engines;
	
	/// <summary>
	/// These three arrays are parallel to engines by index and are sized in Start, so engines must
	/// keep that length afterwards.
	/// </summary>
	private AudioSource[] audioState1;
	private AudioSource[] audioState2;
	private AudioSource[] audioFar;
    
    public GameObject cameras;
    private Transform cameraPosition;
    
	[HideInInspector]
	public Transform Pointer;
    [HideInInspector]
	public float ListenerAngle;

    [HideInInspector]
    public float volumeDivisorMinimo = 1;
    public float volumeDivisorMotorLigado = 1;

    [HideInInspector]
	public AirplaneController airplaneController;
	
	public float volumeDuringStart; 
	
	private float minimumVolume;
    private bool canUpdateVolume;
    
    public float fan;

    public bool isAicraftDestroyed;
	// Use this for initialization
	void Start ()
	{	
		
		// The pointer child is re-aimed at the camera every step, and its local yaw serves as the
		// listener bearing for the mix.
		Pointer = transform.Find("pointer");
        airplaneController = GetComponent<AirplaneController>();

		audioState1 = new AudioSource[engines.Length];
		audioState2 = new AudioSource[engines.Length];
		audioFar = new AudioSource[engines.Length];
			
	
		for (int i = 0; i < engines.Length; i++)
        {

            TGEngine engine = engines[i];
            // Each engine needs children named exactly SOUND_stage1, SOUND_stage2 and SOUND_far,
            // each carrying an AudioSource.
            engine.Stage1 = engine.transform.Find("SOUND_stage1").GetComponent<AudioSource>();
            engine.Stage2 = engine.transform.Find("SOUND_stage2").GetComponent<AudioSource>();
            engine.Far = engine.transform.Find("SOUND_far").GetComponent<AudioSource>();

            audioState1[i] = engine.Stage1.GetComponent<AudioSource>();
        	audioState2[i] = engine.Stage2.GetComponent<AudioSource>();
        	audioFar[i] = engine.Far.GetComponent<AudioSource>(); 
        }

        
        // Uses the first GameCamera found under cameras; its transform is the listening position.
        Camera c = cameras.GetComponentInChildren<GameCamera>().GetComponent<Camera>();
        cameraPosition = c.transform;

        // Engines start already on, so the aircraft begins running without going through the
        // starter fade.
        turnEngineOn();
        
        
	}
	
	void FixedUpdate ()
    {
        // The destroyed state keeps a faint 0.05 combustion hum, silences the far loop and skips
        // thrust altogether.
        if (isAicraftDestroyed)
        {
            for (int i = 0; i < engines.Length; i++)
            {
                audioState1[i].volume = 0.05f;
                audioState2[i].volume = audioState1[i].volume;
                audioFar[i].volume = 0;
            }
            return;
        }

        
       	if (canUpdateVolume)
		{

            Pointer.LookAt(cameraPosition);     

            for (int i=0; i<engines.Length; i++)
          	{
            	float speedPower = 0;
            	TGEngine engine = engines[i];
           
            	// Control engine output
            	engine.throttle = airplaneController.throttle;
            
            	if (engine.on)
            	{
                	if (engine.wepOn)
                	{
                    	// Because speedPower restarts at 0, this gives power times min(1,
                    	// deltaTime*100). With a 0.02 s step the factor clamps to 1, so speedPower
                    	// is simply the full power, plus wepOrAbPoweradd when wepOn is set.
                    	speedPower = Mathf.Lerp (speedPower, (engine.power + engine.wepOrAbPoweradd), Time.deltaTime * 100);
                	} else
                	{
                    	speedPower = Mathf.Lerp (speedPower, engine.power, Time.deltaTime * 100);
                	}
                
                	// rate chases throttle*100 by the factor deltaTime*inertia, so a higher
                	// inertia spools faster. For example, with inertia 2, a 0.02 s step, rate 0
                	// and throttle 1, rate reaches 4 after one step.
                	engine.rate = Mathf.Lerp (engine.rate, (engine.throttle * 100), (Time.deltaTime * engine.inertia));    
            
                	// For example, power 1000 at rate 50 gives thrust 1000 * 0.5 * 9.8 = 4900
                	// along the engine's local z.
                	engine.thrust = (speedPower * (engine.rate / 100)) * 9.8f;
               
					// The afterburner's rate counts only with wepOn. For example, rates of 1 and 0.5 at
					// rate 40 give a fuelConsumption of 0.6 with wepOn, 0.4 without.
					engine.fuelConsumption = (engine.fuelConsumRate + (engine.wepOn ? engine.fuelConsumRateAB : 0)) * (engine.rate / 100);

					// The force is applied at the engine's world position, so an engine off the
					// centre of mass also turns the body.
					GetComponent<Rigidbody>().AddForceAtPosition(engine.transform.TransformDirection(new Vector3(0, 0, engine.thrust)), engine.transform.position);
 
            	} else {
					// An engine that is off spools down with the same inertia factor and produces
					// no thrust.
					engine.rate = Mathf.Lerp (engine.rate, 0, (Time.deltaTime * engine.inertia));

            	}
                   
                // FanRPM sits 10 above rate, so it reads 10 when the engine is at rest.
                fan = 10 + engine.rate;
            	engine.FanRPM = fan;
              
             	ListenerAngle = Pointer.localEulerAngles.y;
                

            	if (engine.on)
            	{
                    if (!this.audioFar[i].isPlaying)
                        this.audioFar[i].Play();
                    if (!this.audioState1[i].isPlaying)
                        this.audioState1[i].Play();
                    if (!this.audioState2[i].isPlaying)
                        this.audioState2[i].Play();

                    float rateOperating = engine.rate / 100f;

                    // Cabin views pin the bearing at 90, which makes the far loop silent and fully
                    // panned, and they also lower pitch by 0.2.
                    ListenerAngle = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? 90 : ListenerAngle;
                    float amorteceVert = (GameCamera.isCameraCockpit || GameCamera.isCameraPassanger) ? -0.2f : 0;

                    //som distante      
                    float pan = ((ListenerAngle >= 180)? ListenerAngle-360 : ListenerAngle) / 90.0f;

                    float volumeLatDiagonal = Mathf.Abs(pan);//abs
                    float volumeFrenteTras = 1 - volumeLatDiagonal;
                    volumeFrenteTras = volumeFrenteTras * rateOperating; //acerto acelerador
                    volumeFrenteTras = volumeFrenteTras < 0 ? 0 : volumeFrenteTras; //evita numero negativo

                    this.audioFar[i].volume = volumeFrenteTras;



                    this.audioFar[i].panStereo = pan;

                    
                    //som de combustao
                    float deslocamento = (this.ListenerAngle - 180) / 90.0f;
                    float s = 1 - Mathf.Abs(deslocamento);
                    float volume = s * rateOperating;
                    // The floor keeps combustion audible at idle: 0.1 plus s/20, unless
                    // volumeLatDiagonal is 1 or more. For example, a bearing of 0 gives s -1 and a
                    // floor of 0.05.
                    float min = volumeLatDiagonal < 1 ? 0.1f + s/20 : 0.1f;
                    volume = volume < min ? min : volume;

                    this.audioState1[i].volume = volume;
                    // stage2 plays at 40 percent of stage1's volume.
                    this.audioState2[i].volume = volume / 2.5f;

                    // With PitchFactor 0.5 in an outside view, pitch runs from 0.5 at zero rate to
                    // 1.0 at full rate. Cabin views shift both ends down by 0.2.
                    float pitchMinimo = 1 - engine.PitchFactor + amorteceVert;
                    this.audioState1[i].pitch = pitchMinimo + engine.PitchFactor * rateOperating;
                    this.audioState2[i].pitch = pitchMinimo + engine.PitchFactor * rateOperating;
                }
            }

            
          	for (int i=0; i<engines.Length; i++)
          	{

          		// Once all engines are mixed, the whole result is scaled by
          		// volumeDivisorMotorLigado a single time per step.
          		audioState1[i].volume = audioState1[i].volume * volumeDivisorMotorLigado;
          		audioState2[i].volume = audioState2[i].volume * volumeDivisorMotorLigado;
             	audioFar[i].volume = audioFar[i].volume * volumeDivisorMotorLigado;

          	}

        }
        else
        {

          	for (int i=0; i<engines.Length; i++)
          	{

             	// While canUpdateVolume is false, combustion sits at minimumVolume and the other
             	// two loops stay silent. starting raises minimumVolume and shuttingDown sets it to
             	// zero.
             	audioState1[i].volume = minimumVolume * volumeDivisorMinimo;
              	audioState2[i].volume = 0 * volumeDivisorMinimo;
             	audioFar[i].volume = 0 * volumeDivisorMinimo;

          	}

        }

        // Adds a boost to combustion that drops 0.05 per step and snaps to 0 below 0.05. For
        // example, a start of 0.12 adds 0.12, then 0.07, then 0.02, then nothing.
        if (volumeDuringStart != 0 && canUpdateVolume)
        {
            for (int i = 0; i < engines.Length; i++)
            {
                audioState1[i].volume = audioState1[i].volume + volumeDuringStart;
            }
            volumeDuringStart = volumeDuringStart < 0.05f ? 0 : volumeDuringStart - 0.05f;
        }
	}
	
	public void turnEngineOn()
	{
        // Re-enables the running mix. Each engine then spools up from whatever rate it currently
        // has.
        this.canUpdateVolume = true;
		for (int i = 0; i < engines.Length; i++)
        {
            TGEngine engine = engines[i];			
            engine.on = true;
		}
	}
	
    public void turnStarterOn()
    {
        // starting only ramps minimumVolume and leaves canUpdateVolume and engine.on untouched, so
        // turnEngineOn is still needed to produce thrust.
        this.starting();
    }
	
	public void turnEngineOff()
	{
        for (int i = 0; i < engines.Length; i++)
        {
            TGEngine engine = engines[i];
            engine.timer = 0;
            engine.StartUp = false;
            
            // Clearing canUpdateVolume hands FixedUpdate over to the minimumVolume branch.
            canUpdateVolume = false;

            engine.on = false;
		}

		shuttingDown();
	}
    
    private void starting()
    {
        float velocidade = 0.001f;
        float max = 0.02f;

        // Raises minimumVolume by 0.001 every 0.05 s until it reaches 0.02. Starting from zero,
        // that takes about twenty calls, or roughly one second.
        this.minimumVolume = this.minimumVolume < max ? this.minimumVolume + velocidade : max;
        
        if (this.minimumVolume != max)
        {
            this.Invoke("starting", 0.05f);
        }
    }
    private void shuttingDown()
    {
        for (int i = 0; i < engines.Length; i++)
        {
            float velocidade = 0.001f;
            audioState1[i].volume = audioState1[i].volume > 0 ? audioState1[i].volume - velocidade : 0;
            audioState2[i].volume = audioState2[i].volume > 0 ? audioState2[i].volume - velocidade : 0;
            audioFar[i].volume = audioFar[i].volume > 0 ? audioFar[i].volume - velocidade : 0;

        }

        this.minimumVolume = 0;
        // The chain repeats every 0.05 s until engine 0's stage1 volume is 0. With minimumVolume
        // now 0, FixedUpdate also writes 0 there each step, so the chain ends at its next call.
        if (this.audioState1[0].volume != 0)
        {
            this.Invoke("shuttingDown", 0.05f);
        }
    }
}
