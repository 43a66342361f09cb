/*
 * Exposes a single lamp object through one public inspector field.
 */
using UnityEngine;

public class Lamp : MonoBehaviour
{
    public GameObject lampObj;
}
