/*
 * Declares thirteen delegate types for event handlers: six take no arguments and seven take one
 * string. None returns a value, so subscribers can only react.
 */
using UnityEngine;

public delegate void onApplicationNotRespondingEventHandler();
public delegate void onAppNotRespondingEventHandler();
/// <summary>
/// The string handlers differ only in parameter name, so one method taking a string can subscribe
/// to any of them.
/// </summary>
public delegate void onCameraOverExposedEventHandler(string exposure);
public delegate void onCameraUnderExposedEventHandler(string value);
public delegate void onIncompatibleVMFoundEventHandler();
public delegate void onLyingOnSurfaceEventHandler(string value);
public delegate void onMotionTrackingInvalidEventHandler(string exceptionStatus);
public delegate void onMovingTooFastEventHandler(string movement);
public delegate void onTangoServiceNotRespondingEventHandler();
public delegate void onTooFewFeaturesEventHandler(string features);
public delegate void onTooFewPointsEventHandler(string points);
public delegate void onUpdateNeededEventHandler();
public delegate void onVersionUpdateNeededEventHandler();
