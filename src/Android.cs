/*
 * Delegate signatures for Android pause, resume and activity result events.
 */
using UnityEngine;

public delegate void OnPauseEventHandler();
public delegate void OnResumeEventHandler();
public delegate void OnActivityResultEventHandler(int requestCode, int resultCode, AndroidJavaObject data);
