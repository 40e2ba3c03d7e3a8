/*
 * Builds the medal case at start. It adds one prefab instance under the table for each medal in
 * the repository and fills it, then repositions the table once so all the rows are laid out
 * together.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalCaseDataController : MonoBehaviour {
	
		public GameObject table;
		public GameObject medalDetailItemPrefab;
		
		private void Start() {
				SetItens();
		}
		
		private void SetItens() {
			List<Medal> medalList = MedalRepository.Instance.GetMedalList();
			foreach(Medal medal in medalList) {
				GameObject item = NGUITools.AddChild(this.table, this.medalDetailItemPrefab);
				MedalDetailItem medalItem = item.GetComponent<MedalDetailItem>();
				medalItem.SetData(medal);
			}
			UITable tableComponent = table.GetComponent<UITable>();
			tableComponent.Reposition();
		}
}
