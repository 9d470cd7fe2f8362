/*
 * Each frame, moves this object to the point where a ray from cameraTarget through the cursor hits
 * a collider; if nothing is hit, it stays put.
 */
using UnityEngine;
 
public class ObjectFollowCursor_Raycast:MonoBehaviour{
    public Camera cameraTarget;
    public Vector3 raycastLocation=Vector3.zero;
    void Awake(){
        if (cameraTarget == null&& GameObject.FindWithTag("MainCamera"))
            cameraTarget = GameObject.FindWithTag("MainCamera").camera;
    }
    void Update() {
        Vector3 xy=Input.mousePosition;
        Ray hitCast=cameraTarget.ScreenPointToRay(xy);
        RaycastHit hit;
        // The mask -8 has every bit set except the lowest three, so layers 0 to 2 are ignored.
        if(Physics.Raycast(hitCast,out hit,Mathf.Infinity,-8)){
            transform.position=hit.point;
        }
        
       
    }
}
