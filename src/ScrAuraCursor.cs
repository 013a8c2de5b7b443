/*
 * Spins an aura object about its Y axis at Speed degrees per second, and each frame keeps it at a
 * fixed offset of (0, -2, 1) from the target transform while a target is assigned.
 */
using UnityEngine;

public class ScrAuraCursor : MonoBehaviour {
    public float Speed;
    public Transform myTrans;
    public Transform tTarget;
    public Renderer myRend;
    private float TimeSeeThis;
    private Vector3 Place = new Vector3(0, -2f, 1);

    void Start() {
        TimeSeeThis = Time.time + 0.2f;
    }
    
	void Update () {
        myTrans.Rotate(0,Speed*Time.deltaTime,0);
        if (tTarget != null) {
            if (tTarget.position + Place !=myTrans.position) {
                myTrans.position = tTarget.position + Place;
            }
            // A disabled renderer is switched on once 0.2 s have passed since Start, so the aura
            // first appears after it has reached its target.
            if(TimeSeeThis < Time.time && !myRend.enabled){
                myRend.enabled = true;
            }

        }
	
	}
}
