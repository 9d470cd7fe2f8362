/*
 * Each frame, shows the kills count from logic's Logic_GUI as this object's SpriteText.
 */
using UnityEngine;

public class GetStats_Kills:MonoBehaviour{
    public GameObject logic;
    void Update(){
        ((SpriteText)gameObject.GetComponent(typeof(SpriteText))).Text=""+((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).kills;
    }
}
