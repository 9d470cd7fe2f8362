/*
 * Loads scene 0 or 1 when the matching method is invoked by name.
 */
using UnityEngine;

public class LoadLevel:MonoBehaviour{
    void LoadLevel_0(){
        Application.LoadLevel(0);
    }
    void LoadLevel_1(){
        Application.LoadLevel(1);
    }
}
