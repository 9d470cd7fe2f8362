/*
 * Each frame, shows this object's Logic_GUI money as SpriteText, such as "$ 100".
 */
using UnityEngine;

public class MoneyCounter:MonoBehaviour{
    void Update(){
        ((SpriteText)gameObject.GetComponent(typeof(SpriteText))).Text="$ "+((Logic_GUI)gameObject.GetComponent(typeof(Logic_GUI))).money;
    }
}
