using UnityEngine;

public class PlayerBoxChooser : MonoBehaviour 
{
	int fieldTag = "field".GetHashCode();
	public Field belowField;
	/// <summary>
	/// (-1, 1) is the "nothing to dig" value, reset on exit or failure.
	/// </summary>
	public Vector2 fieldToDig = new Vector2(-1,1);
	public Vector2 belowFieldPos = new Vector2(-1, -1);
	
	void OnTriggerStay2D(Collider2D col)
	{
		if(col.tag.GetHashCode() != fieldTag){
			return; //it's not box - need to be sure it's a field object
		}
		
		try{
			// The field component sits two parents up, or in a deeper layout four parents up.
			belowField = col.transform.parent.parent.gameObject.GetComponent<Field>();
			
			if(!belowField){
				belowField = col.transform.parent.parent.parent.parent.gameObject.GetComponent<Field>();
				if(!belowField){
					return;
				}
			}

			belowFieldPos = col.gameObject.transform.position;
			fieldToDig = belowField.getFieldPos();
		}catch{
			fieldToDig = new Vector2(-1, 1);
			belowFieldPos = new Vector2(-1, -1);
			belowField = null;
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.tag.GetHashCode() != fieldTag){
			return; //it's not box - need to be sure it's a field object
		}
		fieldToDig = new Vector2(-1,1);
		belowFieldPos = new Vector2(-1, -1);
		belowField = null;
	}
}
