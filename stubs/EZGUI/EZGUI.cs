// Working replacement for the EZ GUI members the scripts call: a text label, a progress bar, a
// panel's state and a button's target script. They hold their values; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;

	public Color color = Color.white;

	public void SetColor(Color c) { color = c; }
}

public class UIProgressBar : MonoBehaviour
{
	public float Value;
}

public class UIInteractivePanel : MonoBehaviour
{
	/// <summary>
	/// "NORMAL" while the panel shows normally.
	/// </summary>
	public string State = "NORMAL";
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
}
