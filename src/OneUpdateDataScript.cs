using UnityEngine;

public class OneUpdateDataScript : MonoBehaviour {

	public UILabel 				lName;
	public UILabel 				lStart;
	public UILabel 				lNew;

	/// <summary>
	/// One row: a label, the old value and the new value.
	/// </summary>
	public void initAs(string name, string min, string max) {
		lName.text 				= name;
		lStart.text 			= min;
		lNew.text 				= max;
	}
}
