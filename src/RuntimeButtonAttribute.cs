/*
 * A marker attribute for fields only, with no members or data.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class RuntimeButtonAttribute : PropertyAttribute {

}
