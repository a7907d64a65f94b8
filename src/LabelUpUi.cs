/*
 * Exposes the sibling TextMesh's text as a read-write property.
 */
using UnityEngine;

public class LabelUpUi : MonoBehaviour {

	public string text {
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}
}
