/*
 * Marker attribute for Inspector fields that carries no data of its own.
 */
using UnityEngine;

public class InspectorToDecimal : PropertyAttribute
{
}
