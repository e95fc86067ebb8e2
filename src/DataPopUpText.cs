/*
 * Serializable holder for the four popup strings naslov, pitanje, buttonNo and buttonYes, each
 * copied from the matching constructor argument.
 */
using System;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

[Serializable]
public class DataPopUpText {
	public string naslov;
	public string pitanje;
	public string buttonNo;
	public string buttonYes;

	public DataPopUpText(string naslov_C, string pitanje_C, string buttonNo_C, string buttonYes_C){
		naslov = naslov_C;
		pitanje = pitanje_C;
		buttonNo = buttonNo_C;
		buttonYes = buttonYes_C;

	}
}
