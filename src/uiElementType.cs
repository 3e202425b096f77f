/*
 * Enum of UI element kinds; Undefined is zero, so default values read as Undefined.
 */
using UnityEngine;
using System;

public enum uiElementType
{
	Undefined = 0,
	Bool,
	Enum
}
