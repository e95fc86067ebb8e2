namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// An item of a scrolling list that shows one data entry and reacts to its button.
	/// </summary>
	public abstract class ScrollItem<T> : MonoBehaviour
	{
		public T data;
		public Button button;

		public void Start()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
				button.onClick.AddListener(OnClick);
			}
		}

		public abstract void OnClick();

		public abstract void SetData(object objData);

		public abstract void OnLanguageChange();

		public abstract void RefreshUnlockItemData();
	}
}
