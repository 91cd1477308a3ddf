using UnityEngine;

public class MoreGamesBTN : MonoBehaviour {
	/// <summary>
	/// The link of the default square ad.
	/// </summary>
	public static string sURL = string.Empty;
}
