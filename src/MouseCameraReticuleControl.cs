/*
 * Turns this object every physics step, at a rate set by the cursor's offset from screen center.
 */
using UnityEngine;

public class MouseCameraReticuleControl:MonoBehaviour{
  public float rSpeed=1;
  void FixedUpdate (){
    Vector3 centered=Input.mousePosition;
      // With a screen 1080 high and cursor y at 740, the x turn is 540-740 = -200.
      centered.x=Screen.height/2-Input.mousePosition.y;
      centered.y=(-Screen.width/2)+Input.mousePosition.x;
      transform.Rotate(centered*Time.deltaTime*rSpeed, Space.Self);
  }
}
