using System;
using UnityEngine;

/// <summary>
/// Only valid on fields; marks one for an inspector button in the editor.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EditorButtonAttribute : PropertyAttribute {

}
