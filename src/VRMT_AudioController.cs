/*
 * Publishes the scene's audio controller and its button-press clip and volume as statics in Awake,
 * so other code can read them without a reference.
 */
using UnityEngine;

public class VRMT_AudioController : MonoBehaviour
{
	public static VRMT_AudioController me;
	public static AudioClip buttonPressedClip;
	public static float buttonPressedVolume;

	public AudioClip buttonPressed;
	public float buttonPressedVol = 1;
	public AudioSource consoleMessage;

	void Awake()
	{
		me = this;
		buttonPressedClip = buttonPressed;
		buttonPressedVolume = buttonPressedVol;
	}
}
