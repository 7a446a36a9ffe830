/*
 * Raises this object along its local up axis at speed units per second once offSetTime seconds
 * have passed. It never lets the object sit below jellyBorder's height. The pause and stop
 * messages disable the script, which halts LateUpdate.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Wawe/Wave Move")]
public class WaweMove : MonoBehaviour {
	
	public float speed = 1f;
	
	public GameObject jellyBorder;
	
	private Transform tForm;
	
	public float offSetTime = 2f;
	
	public void StopMove(){
		this.enabled = false;
	}
	
	public void PauseGame(){
		this.enabled = false;
	}
	
	public void UnPauseGame(){
		this.enabled = true;
	}
	
	public void Awake(){
		this.tag = Tags.waveMove;
	}
	
	public void Start(){
		tForm = transform;
	}
	
	public void LateUpdate(){
		if(offSetTime > 0f){
			offSetTime -= Time.deltaTime;
			return;
		}
		
		tForm.Translate(Vector3.up * (speed * Time.deltaTime));
		
		Vector3 tPos = tForm.position;
		Vector3 tJelly = jellyBorder.transform.position;
		
		if(tPos.y < tJelly.y){
			tPos.y = tJelly.y;
			tForm.position = tPos;
		}
		
	}
}
