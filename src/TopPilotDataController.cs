/*
 * Shows the current career's callsign and its creation date as day/month/year; UpdateData can be
 * called again to refresh both.
 */
using UnityEngine;

public class TopPilotDataController : MonoBehaviour {
		public UILabel callsign;
		public UILabel careerDate;
		
		private void Start() {
				UpdateData();
		}
		public void UpdateData() {
				Career career = CareerRepository.Instance.GetCareer();
				callsign.text = career.Callsign;
				careerDate.text = career.CreationDate.ToString("dd/MM/yyyy");
		}
}
