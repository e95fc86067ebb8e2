using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The purchase menu of a chapter, with the chapter's picture and its countdown.
/// </summary>
public class InAppButton : MonoBehaviour
{
	public Text time;
	public Slider slider;
	public Image bgImage;
	public Image chapterImage;
	public int chapterNumber;
}
