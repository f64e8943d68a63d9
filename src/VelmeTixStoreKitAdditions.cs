/*
 * Holds only the native import library name as a private constant.
 */
using UnityEngine;
using LitJson;


public class VelmeTixStoreKitAdditions : MonoBehaviour
{
	private const string IMPORT = "__Internal";
}
