using System;
using UnityEngine;

/// <summary>
/// Valid on fields and methods; marks one for an inspector button in the editor.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute {

}
