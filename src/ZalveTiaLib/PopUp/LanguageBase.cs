using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZalveTiaLib.Asets.ZalveTiaLib.PopUp
{
	/// <summary>
	/// A screen whose captions follow the chosen language: it registers its texts when it wakes
	/// and shows the current language whenever it is enabled.
	/// </summary>
	public abstract class LanguageBase : MonoBehaviour
	{
		protected List<TextStructure> listTextStructure;

		protected abstract void SetList();

		public abstract void OnLanguageChange();

		void Awake()
		{
			SetList();
		}

		void OnEnable()
		{
			OnLanguageChange();
		}

		protected void Inicijalizacija()
		{
			listTextStructure = new List<TextStructure>();
		}

		protected void SetFont()
		{
			Font font = LanguageManager.Instance.GetFont();
			foreach (TextStructure item in listTextStructure)
				item.text.font = font;
		}
	}

	public class TextStructure
	{
		public Text text;

		public TextStructure(Text text)
		{
			this.text = text;
		}
	}
}
