using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The look picker: scrolling is only on when its items do not all fit.
/// </summary>
public class ChoiceserCustomizationController : MonoBehaviour
{
	public GameObject arrowDown;

	public bool scrollEnabled
	{
		get { return Scrollbar().interactable; }
		set { Scrollbar().interactable = value; }
	}

	Scrollbar Scrollbar()
	{
		return transform.Find("Mask/ScrollRect/Scrollbar").GetComponent<Scrollbar>();
	}
}
