using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class VRMT_Artpack : MonoBehaviour
{
	public GameObject[] props;
	/// <summary>
	/// The filler piece that spans are built from.
	/// </summary>
	public GameObject wallPiece;

	public static VRMT_Artpack ActiveArtpack { get; private set; }
	public static int ActiveArtpackIdx { get; private set; }
	public static GameObject[] Props { get { return ActiveArtpack.props; } }

	public static void InitializeArtpack()
	{
		SetActiveArtpack(0);
	}

	static void SetActiveArtpack(int idx)
	{
		VRMT_Artpack[] artpacks = VRMT_GameController.me.artpacks;
		for (int i = 0; i < artpacks.Length; i++)
			artpacks[i].gameObject.SetActive(i == idx);

		ActiveArtpackIdx = idx;
		ActiveArtpack = artpacks[idx];
	}

	/// <summary>
	/// With replaceEntities, each entity is replaced by the new artpack's prop of the same index, with
	/// the same position, rotation and scale.
	/// </summary>
	public static void SwitchToArtpack(int idx, bool replaceEntities)
	{
		SetActiveArtpack(idx);
		VRMT_Interface.ShowActivePropUIs();

		if (!replaceEntities || VRMT_Entity.entityContainer == null)
			return;

		// A copy of the entities, so that the replacements are not replaced in turn.
		foreach (VRMT_Entity entity in VRMT_Entity.entityContainer.GetComponentsInChildren<VRMT_Entity>())
		{
			Transform tr = entity.transform;
			Transform replacement = VRMT_Entity.Create(entity.originalArtpackPropIdx, tr.position, tr.rotation);
			replacement.localScale = tr.localScale;
			Destroy(tr.gameObject);
		}
	}

	[RPC]
	void SwitchToArtpack_RPC(int idx)
	{
		SwitchToArtpack(idx, true);
	}
}
