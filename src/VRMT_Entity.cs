/*
 * Places props as clones of the active artpack's props under one shared container, created on
 * first use, and records each clone's prop index so VRMT_Artpack.SwitchToArtpack can swap it for
 * the same index in another artpack.
 */
using UnityEngine;

public class VRMT_Entity : MonoBehaviour
{
	public static Transform entityContainer;

	public int originalArtpackPropIdx;

	public static Transform Create(int propIdx, Vector3 position, Quaternion rotation)
	{
		if (entityContainer == null)
			entityContainer = new GameObject("Entity Container").transform;

		GameObject go = (GameObject)Instantiate(VRMT_Artpack.Props[propIdx], position, rotation);
		go.transform.parent = entityContainer;
		VRMT_Entity entity = go.GetComponent<VRMT_Entity>();
		if (!entity)
			entity = go.AddComponent<VRMT_Entity>();
		entity.originalArtpackPropIdx = propIdx;
		return go.transform;
	}

	public static void DestroyAll()
	{
		if (entityContainer == null)
			return;

		foreach (Transform tr in entityContainer)
			Destroy(tr.gameObject);
	}
}
