/*
 * Declares a MonoBehaviour that has no fields and no methods.
 */
using UnityEngine;

public class DontStripText : MonoBehaviour
{
}
