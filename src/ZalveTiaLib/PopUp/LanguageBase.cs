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
		protected List<TextSturuktua> listTextStructura;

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
			listTextStructura = new List<TextSturuktua>();
		}

		protected void SetFont()
		{
			Font font = LanguageManager.Instance.GetFont();
			foreach (TextSturuktua item in listTextStructura)
				item.text.font = font;
		}
	}

	public class TextSturuktua
	{
		public Text text;

		public TextSturuktua(Text text)
		{
			this.text = text;
		}
	}
}
