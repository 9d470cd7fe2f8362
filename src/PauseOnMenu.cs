/*
 * Sets the global time scale from two UIInteractivePanel states: full speed when both this
 * object's panel and panel2 report NORMAL, otherwise pauseTimeScale.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PauseOnMenu : MonoBehaviour
{
    public string stateOfPanel1;
    public GameObject panel2;
    public string stateOfPanel2;
    /// <summary>
    /// Applied whenever either panel is in any state other than NORMAL; a value of 0 halts physics
    /// and scaled time.
    /// </summary>
    public float pauseTimeScale;

    public PauseOnMenu()
    {
        stateOfPanel1 = string.Empty;
        stateOfPanel2 = string.Empty;
    }

    public virtual void Update()
    {
        // Adding State to an empty string converts it to its string form for the comparison below.
        stateOfPanel1 = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, UnityRuntimeServices.GetProperty(gameObject.GetComponent(typeof(UIInteractivePanel)), "State")), typeof(string));
        stateOfPanel2 = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, UnityRuntimeServices.GetProperty(panel2.GetComponent(typeof(UIInteractivePanel)), "State")), typeof(string));

        if (stateOfPanel1 == "NORMAL" && stateOfPanel2 == "NORMAL")
            Time.timeScale = 1f;
        else
            Time.timeScale = pauseTimeScale;
    }

    public virtual void Main()
    {
    }
}
