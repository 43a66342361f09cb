/*
 * Declares an empty editor-side class with no members or behaviour.
 */
using UnityEngine;

public class PrefabExtensionMenu {
}
