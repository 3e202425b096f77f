/*
 * Settings enums; WaterQuality's explicit values make higher quality compare as numerically
 * greater.
 */
using UnityEngine;

public enum ShadowSetting
{
	None, Hard, Soft
}
public enum WaterQuality
{
	High = 2, Medium = 1, Low = 0
}
public enum DataSource
{
	PlayerPrefs, LocalFile, Web
}
