using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paged prop palette of one artpack; only the current page is shown.
/// </summary>
public class VRMT_PropUI : MonoBehaviour
{
	const int PropsPerPage = 8;
	const int PropsPerRow = 4;

	readonly List<VRMT_ButtonElement> buttons = new List<VRMT_ButtonElement>();
	readonly List<GameObject> pages = new List<GameObject>();
	int currentPage;

	public int NumPropsOnPrevPages { get { return currentPage * PropsPerPage; } }

	/// <summary>
	/// Each propSelect button carries its index on its page.
	/// </summary>
	public void Init(VRMT_Artpack artpack, VRMT_Interface _interface)
	{
		VRMT_UISettings settings = VRMT_GameController.me.uiSettings;
		Transform page = null;
		for (int i = 0; i < artpack.props.Length; i++)
		{
			int idxOnPage = i % PropsPerPage;
			if (idxOnPage == 0)
			{
				page = VRMT_UIElement.CreateUIGroup(transform, "Page " + pages.Count);
				page.gameObject.SetActive(pages.Count == 0);
				pages.Add(page.gameObject);
			}
			Vector3 localPosition = Vector3.right * settings.buttonMargin * (idxOnPage % PropsPerRow)
				+ Vector3.down * settings.buttonRowMargin * (idxOnPage / PropsPerRow);
			buttons.Add(_interface.CreateButton(page, "propSelect", idxOnPage, localPosition));
		}
	}

	/// <summary>
	/// Goes to the next or previous page, wrapping round.
	/// </summary>
	public void ChangePage(bool next)
	{
		currentPage = (currentPage + (next ? 1 : pages.Count - 1)) % pages.Count;
		for (int i = 0; i < pages.Count; i++)
			pages[i].SetActive(i == currentPage);
	}

	public void ShowSelected(int propIdx)
	{
		for (int i = 0; i < buttons.Count; i++)
			buttons[i].SetSelected(i == propIdx);
	}
}
