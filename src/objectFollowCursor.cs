using UnityEngine;

public class ObjectFollowCursor:MonoBehaviour{
    public object cameraRaise;
    public Camera cameraTarget;
    /**required to assign camera to raise position as camera raises and lowers
    position of this script must be above the cameraTarget*/
    void Awake(){
        if (cameraTarget == null&& GameObject.FindWithTag("MainCamera"))
            cameraTarget = GameObject.FindWithTag("MainCamera").camera;
    }
    void Update() {
        // cameraTarget must carry a ChopperCamera component.
        cameraRaise = ((ChopperCamera)cameraTarget.GetComponent(typeof(ChopperCamera))).raiseHeight;
        Vector3 xy=Input.mousePosition;
        Vector3 cursorPoint=Camera.main.ScreenToWorldPoint(new Vector3(xy.x,xy.y,0));
        Vector3 temp;
        // The first conversion at depth 0 only supplies the z used as depth for the second one.
        float depth=cursorPoint.z;
        cursorPoint=Camera.main.ScreenToWorldPoint(new Vector3(xy.x,xy.y,depth));//needed to find new x value

        cursorPoint.z = 0;
        temp=transform.position;
        temp.x=cursorPoint.x;
        transform.position=temp;
        temp=transform.position;
        temp.y=cursorPoint.y;
        transform.position=temp;
        // Local y stays between -1100 and -0.6, below the parent.
        temp=transform.localPosition;
        temp.y=Mathf.Clamp(transform.localPosition.y,-1100,-0.6f);
        transform.localPosition = temp;
    }
}
