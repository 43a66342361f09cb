using System;
using UnityEngine;

/// <summary>
/// Enum flags attribute.
/// </summary>
public class EnumFlags : PropertyAttribute
{
}
