/*
 * One waypoint row: Init splits a stored vector string into X and Y fields with Helper, and
 * GetDataString parses them with float.Parse and encodes them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorWaypoint : MonoBehaviour
{
	public InputField input_pos_x;
	public InputField input_pos_y;

	public void Init (string parameter)
	{
		Vector2 vec = Helper.StringToVector2 (parameter);
		input_pos_x.text = vec.x.ToString ();
		input_pos_y.text = vec.y.ToString ();
	}

	public string GetDataString ()
	{
		Vector2 vec = new Vector2 (
			              float.Parse (input_pos_x.text),
			              float.Parse (input_pos_y.text)
		              );

		return Helper.Vector2ToString (vec);
	}
}
