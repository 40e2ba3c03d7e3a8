using UnityEngine;

public class TopPilotDataController : MonoBehaviour {
		public UILabel callsign;
		public UILabel careerDate;
		
		private void Start() {
				UpdateData();
		}
		public void UpdateData() {
				Career career = CareerRepository.Instance.GetCareer();
				// Only the callsign is filled. careerDate is not set here.
				callsign.text = career.Callsign;
		}
}
