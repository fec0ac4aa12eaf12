/*
 * Refills the dropdown with translated labels from a list of keys each time it is enabled. In
 * console operating mode it shows a button that steps through the options and hides the arrow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropdownSelf : MonoBehaviour
{
	public Button button;

	public GameObject arrow;

	public Dropdown dropdown;

	public List<string> optionsValue;

	private void OnEnable()
	{
		// An empty key list leaves the dropdown's existing options as they are.
		if (this.optionsValue.Count > 0)
		{
			this.dropdown.ClearOptions();
			List<string> list = new List<string>();
			foreach (string key in this.optionsValue)
			{
				list.Add(I18NManager.instance.GetText(key));
			}
			this.dropdown.AddOptions(list);
		}
	}

	private void Start()
	{
		this.button.onClick.AddListener(delegate()
		{
			// Wraps after the last option: with 3 options, value 2 becomes (2 + 1) % 3 = 0.
			this.dropdown.value = (this.dropdown.value + 1) % this.dropdown.options.Count;
		});
	}

	private void Update()
	{
		this.button.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			this.arrow.SetActiveFast(false);
			return;
		}
		this.arrow.SetActiveFast(true);
	}
}
