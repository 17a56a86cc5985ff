/*
 * Defines three pointer event kinds: click, press down, and release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public enum UIEventType
{
    PointClick,
    PointDown,
    PointUp,
}
