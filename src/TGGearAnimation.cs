/*
 * Drives the "gear" animation clip by hand from TGPlaneControl.GearDwn, where TGPlaneControl sits
 * on the root object. Update moves gearTime, writes it as the clip's normalized time and sets
 * wheelon at fixed thresholds. Retraction runs at 0.2 per second up to 0.97, which takes about 4.6
 * s from 0.05; extension runs twice as fast. Without a "gear" clip, the component disables itself.
 */
using UnityEngine;

public class TGGearAnimation : MonoBehaviour {

		public AnimationState gearAnimation;
		public TGPlaneControl planeControl;
		public float gearTime;
	
		void Start(){
			planeControl = transform.root.GetComponent<TGPlaneControl>();
			if(GetComponent<Animation>()["gear"] != null){
				GetComponent<Animation>().Stop();
				gearAnimation = GetComponent<Animation>()["gear"];
				gearAnimation.enabled = true;
				gearAnimation.weight= 1;
				gearTime = 0.05f;
				gearAnimation.normalizedTime = gearTime;
			}else
				enabled = false;
		}
	
		void Update(){
			if(!planeControl.GearDwn){
				if(gearTime < 1){
					gearTime += 0.2f * Time.deltaTime;
				}
				if(gearTime > 0.97f) gearTime = 0.97f;
				// The wheels count as off once retraction passes 0.57. On extension they come back
				// only below 0.1, where gearTime snaps back to 0.05.
				if(gearTime > 0.57f) planeControl.wheelon = false;
			}else{
				if(gearTime > 0){
					gearTime -= 0.4f * Time.deltaTime;
				}
				if(gearTime < 0.1f) {
					gearTime = 0.05f;
					planeControl.wheelon = true;
				}
			}
			
			if(gearAnimation != null){
				gearAnimation.normalizedTime = gearTime;
			}
		}
}
