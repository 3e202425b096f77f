/*
 * Each interface builds its own buttons at start and tracks the tool and prop it has selected.
 * InitAllInterfaces gathers every interface in the scene into a static list and calls Init on each
 * one. Init reads the tools, artpacks and uiSettings of VRMT_GameController.me, and needs
 * VRMT_Artpack.ActiveArtpack set beforehand to decide which prop group is shown. ShowActivePropUIs
 * walks the same list again when the artpack changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of tool buttons and, for each artpack, a paged prop palette; only the active artpack's
/// palette is shown.
/// </summary>
public class VRMT_Interface : MonoBehaviour
{
	static readonly List<VRMT_Interface> interfaces = new List<VRMT_Interface>();

	[System.NonSerialized]
	public Dictionary<VRMT_Artpack, VRMT_PropUI> propUIs = new Dictionary<VRMT_Artpack, VRMT_PropUI>();
	readonly List<VRMT_ButtonElement> toolButtons = new List<VRMT_ButtonElement>();

	public VRMT_Tool SelectedTool { get; private set; }
	/// <summary>
	/// Index into the active artpack's props; the spraybeam places this prop.
	/// </summary>
	public int SelectedProp { get; private set; }

	/// <summary>
	/// Works only after Init has added a palette for the active artpack; otherwise the dictionary
	/// lookup throws.
	/// </summary>
	public VRMT_PropUI CurrentPropUi { get { return propUIs[VRMT_Artpack.ActiveArtpack]; } }

	public static void InitAllInterfaces()
	{
		// Cleared first so that the list holds each interface found only once.
		interfaces.Clear();
		interfaces.AddRange(FindObjectsOfType<VRMT_Interface>());
		foreach (VRMT_Interface _interface in interfaces)
			_interface.Init();
	}

	public static void ShowActivePropUIs()
	{
		foreach (VRMT_Interface _interface in interfaces)
			foreach (KeyValuePair<VRMT_Artpack, VRMT_PropUI> propUI in _interface.propUIs)
				propUI.Value.gameObject.SetActive(propUI.Key == VRMT_Artpack.ActiveArtpack);
	}

	void Init()
	{
		VRMT_UISettings settings = VRMT_GameController.me.uiSettings;

		Transform toolGroup = VRMT_UIElement.CreateUIGroup(transform, "Tools");
		// Tool i is placed i times buttonMargin along x, so tool 2 sits at 2 times buttonMargin.
		for (int i = 0; i < VRMT_GameController.me.tools.Length; i++)
			toolButtons.Add(CreateButton(toolGroup, "toolSelect", i, Vector3.right * settings.buttonMargin * i));

		foreach (VRMT_Artpack artpack in VRMT_GameController.me.artpacks)
		{
			Transform propGroup = VRMT_UIElement.CreateUIGroup(transform, "Props - " + artpack.name);
			propGroup.localPosition = settings.uiGroupOffset;
			VRMT_PropUI propUI = propGroup.gameObject.AddComponent<VRMT_PropUI>();
			propUI.Init(artpack, this);
			propUIs[artpack] = propUI;
			propGroup.gameObject.SetActive(artpack == VRMT_Artpack.ActiveArtpack);
		}

		// The defaults are selected last, after the buttons exist, so that SetSelected can
		// highlight them.
		SetSelected(ItemType.Tool, settings.defaultTool);
		SetSelected(ItemType.Prop, settings.defaultProp);
	}

	public VRMT_ButtonElement CreateButton(Transform group, string action, int parameter, Vector3 localPosition)
	{
		Transform button_t = ((GameObject)Instantiate(VRMT_GameController.me.staticStuff.button)).transform;
		button_t.parent = group;
		button_t.localPosition = localPosition;
		button_t.localRotation = Quaternion.identity;
		// A name such as "toolSelect 0", which Program's click command can find.
		button_t.name = action + " " + parameter;

		VRMT_ButtonElement button = button_t.GetComponent<VRMT_ButtonElement>();
		// A template without a VRMT_ButtonElement is given one here.
		if (!button)
			button = button_t.gameObject.AddComponent<VRMT_ButtonElement>();
		button.action = action;
		button.parameters = parameter.ToString();
		button.vrmtInterface = this;
		return button;
	}

	/// <summary>
	/// Selects the tool or prop of that index and shows its button selected and the others not.
	/// </summary>
	public void SetSelected(ItemType type, int index)
	{
		if (type == ItemType.Tool)
		{
			// An index past the end of tools throws before any button changes.
			SelectedTool = VRMT_GameController.me.tools[index];
			for (int i = 0; i < toolButtons.Count; i++)
				toolButtons[i].SetSelected(i == index);
		}
		else
		{
			SelectedProp = index;
			// Every artpack's palette marks the same index, so switching artpacks keeps the
			// selection shown.
			foreach (VRMT_PropUI propUI in propUIs.Values)
				propUI.ShowSelected(index);
		}
	}
}
