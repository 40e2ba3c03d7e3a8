/*
 * Fills a title label and a text label with given strings; subclasses reuse this for richer detail
 * rows.
 */
using UnityEngine;

public class DetailItemController : MonoBehaviour {
	
	public UILabel itemTitle;
	public UILabel itemText;

	public virtual void SetData(string title, string text) {
		itemTitle.text = title;
		itemText.text = text;
	}
}
