using UnityEngine;

/// <summary>
/// Places the selected prop where the beam meets the terrain, and sprays more while held.
/// </summary>
public class VRMT_SpraybeamTool : VRMT_Tool
{
	public static int toolNum;

	public GameObject indicator;
	/// <summary>
	/// How far the beam's hit must move from the last prop placed before the next is sprayed.
	/// </summary>
	public float spacing = 1;

	bool spraying;
	Vector3 lastPlaced;

	protected override void Setup(int toolIdx)
	{
		toolNum = toolIdx;
	}

	static bool Beam(VRMT_InputComponents components, out RaycastHit hit)
	{
		return Physics.Raycast(new Ray(components.Position, components.Forward), out hit, Mathf.Infinity, VRMT_Layers.TerrainMask);
	}

	protected override void DoToolDisplay(VRMT_InputComponents components)
	{
		RaycastHit hit;
		bool hitTerrain = Beam(components, out hit);
		indicator.SetActive(hitTerrain);
		if (hitTerrain)
			indicator.transform.position = hit.point;
	}

	protected override void DoToolDown(VRMT_InputComponents components)
	{
		RaycastHit hit;
		if (components.Valid && Beam(components, out hit))
			Place(components, hit.point);
	}

	protected override void DoTool(VRMT_InputComponents components)
	{
		RaycastHit hit;
		if (spraying && components.Valid && Beam(components, out hit) && Vector3.Distance(hit.point, lastPlaced) >= spacing)
			Place(components, hit.point);
	}

	void Place(VRMT_InputComponents components, Vector3 point)
	{
		if (VRMT_Snapping.SnapToGrid)
			point = new Vector3(Mathf.Round(point.x), point.y, Mathf.Round(point.z));

		VRMT_GameController.CreateEntity(components._interface.SelectedProp, point, Quaternion.identity);
		lastPlaced = point;
		spraying = true;
		VRMT_EntitySaveLoad.AllChangesSaved = false;
	}

	public override void DoToolUp()
	{
		spraying = false;
	}

	public override void Unselect()
	{
		DoToolUp();
		indicator.SetActive(false);
	}
}
