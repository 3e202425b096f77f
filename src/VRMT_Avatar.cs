using UnityEngine;

public class VRMT_Avatar : MonoBehaviour
{
	/// <summary>
	/// Shows that avatar of VRMT_GameController.avatars and hides the others.
	/// </summary>
	public static void SetAvatar(int idx)
	{
		VRMT_Avatar[] avatars = VRMT_GameController.me.avatars;
		for (int i = 0; i < avatars.Length; i++)
			avatars[i].gameObject.SetActive(i == idx);
	}
}
