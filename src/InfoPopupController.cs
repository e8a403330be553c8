using System;
using UnityEngine;

/// <summary>
/// The error popups: connection error and unknown error.
/// </summary>
public class InfoPopupController : MonoBehaviour
{
	public static void HideErrors() { throw new NotImplementedException(); }
	public static void ThrowConnectionError(bool flag) { throw new NotImplementedException(); }
	public static void ThrowUnknownError(bool flag) { throw new NotImplementedException(); }
}
