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
        Vector3 res=Camera.main.ScreenToWorldPoint(new Vector3(xy.x,xy.y,0));
        Vector3 temp;
        // The first conversion at depth 0 only supplies the z used as depth for the second one.
        float temp1=res.z;
        res=Camera.main.ScreenToWorldPoint(new Vector3(xy.x,xy.y,temp1));//needed to find new x value

        res.z = 0;
        float temp2=res.x;
        temp=transform.position;
        temp.x=temp2;
        transform.position=temp;
        float temp3=res.y;
        temp=transform.position;
        temp.y=temp3;
        transform.position=temp;
        // Local y stays between -1100 and -0.6, below the parent.
        float temp4= Mathf.Clamp(transform.localPosition.y,-1100,-0.6f);
        temp=transform.localPosition;
        temp.y=temp4;
        transform.localPosition = temp;
    }
}
