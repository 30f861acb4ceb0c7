/*
 * Edits one EnvironmentInfo at a time. RefreshEnvironmentList builds a numbered button per entry,
 * and a click hands that button's index to a callback supplied by the caller. SelectEnvironment
 * highlights one button and raises the static selection events. SetEnvironmentInfo fills the
 * common fields and then one type panel, and RetrieveEnvironmentInfo reads them back.
 * Type-specific data travels as '|'-separated text in mainParameter, and Dynamic waypoints as one
 * string per parameterList entry, each shown as a UIEditorWaypoint row. Init must run first, since
 * it creates the button and waypoint lists.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LevelEditorMenu_Environment : LevelEditorMenu
{
	/// <summary>
	/// Deselected is raised at the start of every SelectEnvironment call, even when the same index
	/// is chosen again. Selected follows only for an index within the button list.
	/// </summary>
	public static System.Action<int> onEnvironmentSelected;
	public static System.Action onEnvironmentDeselected;

	// basic
	public Dropdown dropdown_environment;
	public List<Button> environmentButtonList;
	public InputField input_posX;
	public InputField input_posY;
	public InputField input_angle;
	public InputField input_scaleX;
	public InputField input_scaleY;
	public InputField input_imagePath;
	public Toggle input_isKill;
	public Toggle input_isFlpiX;
	public Toggle input_isFlipY;
	public Toggle input_isDanger;
	public Transform environmentParent;
	public Button environmentButtonPrefab;
	public ScrollRect environmentScroll;

	public GameObject afterChooseUI;

	// dynamic
	[Header ("Dynamic")]
	public GameObject ui_dynamic;
	public InputField input_dynamicTime;
	public InputField input_dynamicDelay_init;
	public InputField input_dynamicDelay_start;
	public InputField input_dynamicDelay_end;
	public InputField input_dynamicScaleX;
	public InputField input_dynamicScaleY;
	public InputField input_dynamicRotation;

	public Dropdown dropdown_pathType;
	public Dropdown dropdown_loopType;
	public UIEditorWaypoint waypointPrefab;
	public ScrollRect waypointScroll;

	public Dropdown dropdown_curveStart;
	public InputField input_dynamicA;
	public InputField input_dynamicA_offset;
	public InputField input_dynamicB;
	public InputField input_dynamicB_offset;

	// autowalk
	[Header ("AutoWalk")]
	public GameObject ui_autowalk;
	public InputField input_autoWalkSpeedX;
	public InputField input_autoWalkSpeedY;

	// trigger
	[Header ("Trigger")]
	public GameObject ui_trigger;
	public Toggle toggle_triggerIsSubject;
	public InputField input_triggerTargetID;
	public InputField input_triggerTime;
	public InputField input_triggerPositionX;
	public InputField input_triggerPositionY;

	// remoteControl
	[Header ("Remote Control")]
	public GameObject ui_remoteControl;
	public Toggle toggle_remoteControlIsSubject;
	public InputField input_remoteControlTargetID;
	public InputField input_remoteControlTime;
	public InputField input_remoteControlPositionX;
	public InputField input_remoteControlPositionY;
	public InputField input_remoteControlScaleX;
	public InputField input_remoteControlScaleY;
	public InputField input_remoteControlRotation;
	public Toggle toggle_remoteControlIsNeedBoth;

	Button currentEnvironmentButton;

	/// <summary>
	/// True while SetEnvironmentInfo writes a non-null info into the fields, so a
	/// RetrieveEnvironmentInfo call made in that window writes nothing back.
	/// </summary>
	bool isSettingUp;

	/// <summary>
	/// Holds one row per entry of the last parameterList shown, in the same order;
	/// RetrieveEnvironmentInfo_Dynamic relies on that to copy row i back to entry i.
	/// </summary>
	List<UIEditorWaypoint> waypointList;

	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void Init ()
	{
		dropdown_environment.ClearOptions ();
		// One dropdown entry per EnvironmentType value, named after the enum.
		for (int i = 0; i < (int)EnvironmentType.Length; i++)
		{
			dropdown_environment.options.Add (new Dropdown.OptionData (((EnvironmentType)i).ToString ()));
		}
		dropdown_environment.RefreshShownValue ();

		// Both lists are replaced with new empty ones; waypointList stays null until this runs.
		environmentButtonList = new List<Button> ();

		waypointList = new List<UIEditorWaypoint> ();
	}

	public void RefreshEnvironmentList (List<EnvironmentInfo> environmentList, System.Action<int> callback)
	{
		// Old buttons are destroyed at once rather than at frame end, so they are gone before new
		// ones are added under the same parent.
		while (environmentButtonList.Count > 0)
		{
			DestroyImmediate (environmentButtonList [0].gameObject);
			environmentButtonList.RemoveAt (0);
		}

		int count = 1;
		foreach (var e in environmentList)
		{
			// buttonIndex is a fresh local on each pass, so every click handler captures its own
			// value. With three entries the buttons are labelled 0, 1 and 2 followed by the type
			// name, and the second one calls callback(1).
			int buttonIndex = count - 1;

			Button button = Instantiate <Button> (environmentButtonPrefab);
			button.gameObject.SetActive (true);
			button.transform.SetParent (environmentParent, false);
			button.GetComponentInChildren <Text> ().text = buttonIndex + ": " + e.type.ToString ();
			button.onClick.AddListener (
				() => {
					callback (buttonIndex);
			}
			);

			environmentButtonList.Add (button);

			count++;
		}

		// Scroll content is 100 units tall per button; five entries give 500.
		environmentScroll.content.sizeDelta = new Vector2 (0, environmentList.Count * 100);
	}

	public void SelectEnvironment (int buttonIndex)
	{
		if (onEnvironmentDeselected != null)
			onEnvironmentDeselected ();

		if (currentEnvironmentButton)
		{
			currentEnvironmentButton.image.color = Color.white;
		}

		// Any index outside the list, such as -1, clears the selection and hides the panel without
		// raising onEnvironmentSelected.
		if (buttonIndex < 0 || buttonIndex >= environmentButtonList.Count)
		{
			currentEnvironmentButton = null;
			afterChooseUI.SetActive (false);
		}
		else
		{
			currentEnvironmentButton = environmentButtonList [buttonIndex];
			currentEnvironmentButton.image.color = Color.yellow;

			afterChooseUI.SetActive (true);

			if (onEnvironmentSelected != null)
				onEnvironmentSelected (buttonIndex);
		}
	}

	public void SetEnvironmentInfo (EnvironmentInfo info)
	{
		// A null info only resets the common fields to zero or empty; isSettingUp stays false and
		// the type panels keep their current state.
		if (info == null)
		{
			input_posX.text = "0";
			input_posY.text = "0";
			input_angle.text = "0";
			input_scaleX.text = "0";
			input_scaleY.text = "0";
			input_isKill.isOn = false;
			input_isDanger.isOn = false;
			input_isFlpiX.isOn = false;
			input_isFlipY.isOn = false;
			input_imagePath.text = string.Empty;

			return;
		}

		isSettingUp = true;

		input_posX.text = info.position.x.ToString ();
		input_posY.text = info.position.y.ToString ();
		input_angle.text = info.angle.ToString ();
		input_scaleX.text = info.scale.x.ToString ();
		input_scaleY.text = info.scale.y.ToString ();

		input_imagePath.text = info.imagePath;

		input_isKill.isOn = info.isKill;
		input_isDanger.isOn = info.isDanger;
		input_isFlpiX.isOn = info.isFlipX;
		input_isFlipY.isOn = info.isFlipY;

		// All four type panels are hidden first; the switch then shows at most one, and Static
		// shows none.
		ui_dynamic.SetActive (false);
		ui_autowalk.SetActive (false);
		ui_trigger.SetActive (false);
		ui_remoteControl.SetActive (false);

		switch (info.type)
		{
		case EnvironmentType.Static:
			break;
		case EnvironmentType.Dynamic:
			SetEnvironmentInfo_Dynamic (info);
			break;
		case EnvironmentType.AutoWalk:
			SetEnvironmentInfo_AutoWalk (info);
			break;
		case EnvironmentType.Trigger:
			SetEnvironmentInfo_Trigger (info);
			break;
		case EnvironmentType.RemoteControl:
			SetEnvironmentInfo_RemoteControl (info);
			break;
		}

		isSettingUp = false;
	}

	public void RetrieveEnvironmentInfo (EnvironmentInfo info)
	{
		if (isSettingUp)
			return;

		// Text is parsed with float.Parse in order, so empty or non-numeric text throws, and a bad
		// field after the position leaves earlier values already written.
		info.position = new Vector2 (float.Parse (input_posX.text), float.Parse (input_posY.text));
		info.angle = float.Parse (input_angle.text);
		// Only X and Y are edited; Z is fixed at 1.
		info.scale = new Vector3 (float.Parse (input_scaleX.text), float.Parse (input_scaleY.text), 1);
		info.isKill = input_isKill.isOn;
		info.isDanger = input_isDanger.isOn;
		info.isFlipX = input_isFlpiX.isOn;
		info.isFlipY = input_isFlipY.isOn;
		info.imagePath = input_imagePath.text;

		switch (info.type)
		{
		case EnvironmentType.Dynamic:
			RetrieveEnvironmentInfo_Dynamic (info);
			break;

		case EnvironmentType.AutoWalk:
			RetrieveEnvironmentInfo_AutoWalk (info);
			break;

		case EnvironmentType.Trigger:
			RetrieveEnvironmentInfo_Trigger (info);
			break;

		case EnvironmentType.RemoteControl:
			RetrieveEnvironmentInfo_RemoteControl (info);
			break;
		}

	}

	// ======================================================
	// dynamic

	void SetEnvironmentInfo_Dynamic (EnvironmentInfo info)
	{
		ui_dynamic.SetActive (true);

		// update waypointList
		RefreshWaypointList (info.parameterList);

		// mainParameter reads as
		// time|pathType|initDelay|scale|startDelay|endDelay|loopType|rotation. Text without '|'
		// refreshes only the waypoint rows and leaves the other Dynamic fields as they were. With
		// '|', the first two fields are required, and each later missing field falls back to "0"
		// except the loop type, which keeps its dropdown value.
		if (info.mainParameter.Contains ("|"))
		{
			string[] split = info.mainParameter.Split ('|');

			input_dynamicTime.text = split [0];
			// The dropdown index is the enum's integer value, and RetrieveEnvironmentInfo_Dynamic
			// casts the index back, so option i stands for enum value i.
			dropdown_pathType.value = (int)Helper.ParseEnum<DG.Tweening.PathType> (split [1]);

			if (split.Length > 2)
				input_dynamicDelay_init.text = split [2];
			else
				input_dynamicDelay_init.text = "0";

			if (split.Length > 3)
			{
				Vector2 value = Helper.StringToVector2 (split [3]);
				// A zero result from text without a comma means field 3 was not a vector. The raw
				// text is then used for both axes, which covers data holding a single scale number.
				if (value != Vector2.zero || split [3].Contains (","))
				{
					input_dynamicScaleX.text = value.x.ToString ();
					input_dynamicScaleY.text = value.y.ToString ();
				}
				else
				{
					input_dynamicScaleX.text = split [3];
					input_dynamicScaleY.text = split [3];
				}
			}
			else
			{
				input_dynamicScaleX.text = "0";
				input_dynamicScaleY.text = "0";
			}

			if (split.Length > 4)
				input_dynamicDelay_start.text = split [4];
			else
				input_dynamicDelay_start.text = "0";

			if (split.Length > 5)
				input_dynamicDelay_end.text = split [5];
			else
				input_dynamicDelay_end.text = "0";

			if (split.Length > 6)
			{
				dropdown_loopType.value = (int)Helper.ParseEnum<DG.Tweening.LoopType> (split [6]);
			}

			// Rotation goes through int.Parse, so text such as "1.5" throws here.
			if (split.Length > 7)
				input_dynamicRotation.text = int.Parse (split [7]).ToString ();
			else
				input_dynamicRotation.text = "0";
		}
	}

	void RetrieveEnvironmentInfo_Dynamic (EnvironmentInfo info)
	{
		// Scale is always written back as a vector, so data holding a single scale number becomes
		// a pair on the first retrieve.
		Vector2 scale = new Vector2 (float.Parse (input_dynamicScaleX.text), float.Parse (input_dynamicScaleY.text));

		info.mainParameter =
			input_dynamicTime.text
		+ "|"
		+ ((DG.Tweening.PathType)dropdown_pathType.value).ToString ()
		+ "|"
		+ input_dynamicDelay_init.text
		+ "|"
		+ Helper.Vector2ToString (scale)
		+ "|"
		+ input_dynamicDelay_start.text
		+ "|"
		+ input_dynamicDelay_end.text
		+ "|"
		+ ((DG.Tweening.LoopType)dropdown_loopType.value).ToString()
		+ "|"
		+ input_dynamicRotation.text
		;

		// Waypoint rows are copied back only when their count matches parameterList; otherwise
		// mainParameter is updated but the waypoints are not.
		if (waypointList.Count != info.parameterList.Count)
			return;

		for (int i = 0; i < info.parameterList.Count; i++)
		{
			info.parameterList [i] = waypointList [i].GetDataString ();
		}
	}

	void RefreshWaypointList (List<string> parameterList)
	{
		// Rows are rebuilt from scratch: old ones are destroyed immediately and one new row is
		// made per entry. Content is 80 units tall per row, so 64 entries give 5120.
		while (waypointList.Count > 0)
		{
			DestroyImmediate (waypointList [0].gameObject);
			waypointList.RemoveAt (0);
		}

		foreach (var p in parameterList)
		{
			UIEditorWaypoint wp = Instantiate <UIEditorWaypoint> (waypointPrefab);
			wp.gameObject.SetActive (true);
			wp.transform.SetParent (waypointScroll.content, false);
			wp.Init (p);

			waypointList.Add (wp);
		}

		waypointScroll.content.sizeDelta = new Vector2 (0, parameterList.Count * 80);
	}

	/// <summary>
	/// Replaces parameterList with 64 points around an ellipse with half-width A and half-height B,
	/// centred at (A offset, B offset). The points are the four axis ends plus 15 samples in each
	/// quarter, in clockwise order with Y up. The start dropdown rotates the list so it begins at
	/// the top, right, bottom or left end for values 0 to 3.
	/// </summary>
	public void GenerateCurveWaypoint (EnvironmentInfo info)
	{
		info.parameterList.Clear ();

		// 曲線帶
		int length = 15;
		float a = float.Parse (input_dynamicA.text);
		float a_offset = float.Parse (input_dynamicA_offset.text);
		float b = float.Parse (input_dynamicB.text);
		float b_offset = float.Parse (input_dynamicB_offset.text);

		List<Vector2> posList = new List<Vector2> ();
		Vector2[] positions = new Vector2[length];

		// Samples use x = sqrt(k/16)·a for k = 1..15, which bunches them near x = a, where the
		// curve is steepest. With a = 4 the first is x = 1, and with b = 2 its y = 2·sqrt(15/16) ≈
		// 1.94.
		float step = 1f / (positions.Length + 1);

		for (int i = 0; i < positions.Length; i++)
		{
			positions [i].x = Mathf.Sqrt ((i + 1) * step) * a;
		}

		Vector2 targetPos = new Vector2 (a_offset, b_offset + b);
		posList.Add (targetPos);

		// stage 1
		for (int i = 0; i < positions.Length; i++)
		{
			positions [i].y = GetCurveY (positions [i].x, a, 0, b, 0);
			posList.Add (new Vector2 (a_offset + positions [i].x, b_offset + positions [i].y));
			Debug.Log (positions [i]);
		}
		targetPos = new Vector2 (a_offset + a, b_offset);
		posList.Add (targetPos);

		// stage 2
		for (int i = positions.Length - 1; i >= 0; i--)
		{
			// Stages 2 to 4 reuse the first-quadrant samples mirrored by sign, walking them in
			// alternating directions so the points stay in order around the loop.
			posList.Add (new Vector2 (a_offset + positions [i].x, b_offset - positions [i].y));
		}
		targetPos = new Vector2 (a_offset, b_offset - b);
		posList.Add (targetPos);

		// stage 3
		for (int i = 0; i < positions.Length; i++)
		{
			posList.Add (new Vector2 (a_offset - positions [i].x, b_offset - positions [i].y));
		}
		targetPos = new Vector2 (a_offset - a, b_offset);
		posList.Add (targetPos);

		// stage 4
		for (int i = positions.Length - 1; i >= 0; i--)
		{
			posList.Add (new Vector2 (a_offset - positions [i].x, b_offset + positions [i].y));
		}

		// select result
		int startIndex = (length + 1) * dropdown_curveStart.value;
		for (int i = startIndex; i < posList.Count; i++)
		{
			info.parameterList.Add (Helper.Vector2ToString (posList [i]));
		}
		for (int i = 0; i < startIndex; i++)
		{
			info.parameterList.Add (Helper.Vector2ToString (posList [i]));
		}

		// Refilling the form rebuilds the waypoint rows from the 64 new entries, so the row count
		// matches parameterList for the next retrieve.
		SetEnvironmentInfo (info);
	}

	/// <summary>
	/// Upper half of the ellipse: y = bOffset + b·sqrt(1 − (x − aOffset)²/a²). Points farther than
	/// a from aOffset make the root's argument negative, and Mathf.Sqrt then gives NaN.
	/// </summary>
	float GetCurveY (float x, float a, float aOffset, float b, float bOffset)
	{
		return Mathf.Sqrt ((1f - (x - aOffset) * (x - aOffset) / (a * a)) * (b * b)) + bOffset;
	}

	// ======================================================
	// autoWalk

	void SetEnvironmentInfo_AutoWalk (EnvironmentInfo info)
	{
		ui_autowalk.SetActive (true);

		// AutoWalk entries never kill: isKill is cleared on both the info and the toggle each time
		// the form is filled, and again on retrieve. The speed is stored in mainParameter as one
		// vector.
		info.isKill = false;
		input_isKill.isOn = false;

		Vector2 value = Helper.StringToVector2 (info.mainParameter);
		input_autoWalkSpeedX.text = value.x.ToString ();
		input_autoWalkSpeedY.text = value.y.ToString ();
	}

	void RetrieveEnvironmentInfo_AutoWalk (EnvironmentInfo info)
	{
		info.isKill = false;

		Vector2 value = new Vector2 (float.Parse (input_autoWalkSpeedX.text), float.Parse (input_autoWalkSpeedY.text));
		info.mainParameter = Helper.Vector2ToString (value);
	}

	// ======================================================
	// trigger

	void SetEnvironmentInfo_Trigger (EnvironmentInfo info)
	{
		ui_trigger.SetActive (true);

		// mainParameter reads as isSubject|targetID|time|position, and text with '|' must hold all
		// four fields; bool.Parse accepts only true or false. Without '|' the fields reset to
		// defaults, except the time, which keeps its text.
		if (info.mainParameter.Contains ("|"))
		{
			string[] split = info.mainParameter.Split ('|');

			toggle_triggerIsSubject.isOn = bool.Parse (split [0]);
			input_triggerTargetID.text = split [1];
			input_triggerTime.text = split [2];

			Vector2 value = Helper.StringToVector2 (split [3]);
			input_triggerPositionX.text = value.x.ToString ();
			input_triggerPositionY.text = value.y.ToString ();

		}
		else
		{
			toggle_triggerIsSubject.isOn = false;
			input_triggerTargetID.text = "0";
			input_triggerPositionX.text = "0";
			input_triggerPositionY.text = "0";
		}

		// Runs after the fields are filled so that isKill and the editable fields follow the
		// loaded subject flag.
		UpdateEnvironmentInfo_Trigger (info);
	}

	void RetrieveEnvironmentInfo_Trigger (EnvironmentInfo info)
	{
		// Called after RetrieveEnvironmentInfo has read the common isKill toggle, so the trigger's
		// subject flag overrides it.
		UpdateEnvironmentInfo_Trigger (info);

		Vector2 value = new Vector2 (
			                float.Parse (input_triggerPositionX.text),
			                float.Parse (input_triggerPositionY.text)
		                );

		info.mainParameter = 
			toggle_triggerIsSubject.isOn.ToString ()
		+ "|" + input_triggerTargetID.text 
		+ "|" + input_triggerTime.text 
		+ "|" + Helper.Vector2ToString (value);
	}

	void UpdateEnvironmentInfo_Trigger (EnvironmentInfo info)
	{
		// A subject does not kill and can edit only its target ID; a non-subject kills and can
		// edit time and position instead. The chained assignment gives the toggle and info.isKill
		// the same value.
		info.isKill = input_isKill.isOn = !toggle_triggerIsSubject.isOn;
		input_triggerTargetID.interactable = toggle_triggerIsSubject.isOn;
		input_triggerTime.interactable =
		input_triggerPositionX.interactable =
		input_triggerPositionY.interactable = !toggle_triggerIsSubject.isOn;
	}

	// ======================================================
	// remoteControl

	void SetEnvironmentInfo_RemoteControl (EnvironmentInfo info)
	{
		ui_remoteControl.SetActive (true);

		// The layout is isSubject|targetID|time|position|scale|rotation|needBoth. Once '|' is
		// present the first five fields are required, while a missing rotation or needBoth keeps
		// that field's current value.
		if (info.mainParameter.Contains ("|"))
		{
			string[] split = info.mainParameter.Split ('|');

			toggle_remoteControlIsSubject.isOn = bool.Parse (split [0]);
			input_remoteControlTargetID.text = split [1];
			input_remoteControlTime.text = split [2];

			Vector2 value = Helper.StringToVector2 (split [3]);
			input_remoteControlPositionX.text = value.x.ToString ();
			input_remoteControlPositionY.text = value.y.ToString ();

			Vector2 scale = Helper.StringToVector2 (split [4]);
			input_remoteControlScaleX.text = scale.x.ToString ();
			input_remoteControlScaleY.text = scale.y.ToString ();

			if (split.Length >= 6)
				input_remoteControlRotation.text = split [5];

			if (split.Length >= 7)
				toggle_remoteControlIsNeedBoth.isOn= bool.Parse (split [6]);

		}
		else
		{
			toggle_remoteControlIsSubject.isOn = false;
			input_remoteControlTargetID.text = "0";
			input_remoteControlPositionX.text = "0";
			input_remoteControlPositionY.text = "0";
			input_remoteControlScaleX.text = "0";
			input_remoteControlScaleY.text = "0";
			input_remoteControlRotation.text = "0";
			toggle_remoteControlIsNeedBoth.isOn = false;
		}

		UpdateEnvironmentInfo_RemoteControl (info);
	}

	void RetrieveEnvironmentInfo_RemoteControl (EnvironmentInfo info)
	{
		// As with triggers, the subject flag overrides the common isKill value read earlier.
		UpdateEnvironmentInfo_RemoteControl (info);

		Vector2 value = new Vector2 (
						   float.Parse (input_remoteControlPositionX.text),
						   float.Parse (input_remoteControlPositionY.text)
					   );

		Vector2 scale = new Vector2 (
						   float.Parse (input_remoteControlScaleX.text),
						   float.Parse (input_remoteControlScaleY.text)
					   );

		info.mainParameter = 
			toggle_remoteControlIsSubject.isOn.ToString ()
		+ "|" + input_remoteControlTargetID.text 
		+ "|" + input_remoteControlTime.text 
		+ "|" + Helper.Vector2ToString (value) 
		+ "|" + Helper.Vector2ToString (scale) 
		+ "|" + input_remoteControlRotation.text 
		+ "|" + toggle_remoteControlIsNeedBoth.isOn.ToString ();
	}

	void UpdateEnvironmentInfo_RemoteControl (EnvironmentInfo info)
	{
		// Unlike triggers, every remote-control field, target ID included, is editable only when
		// the entry is the subject; a non-subject has all of them locked and kills.
		info.isKill = input_isKill.isOn = !toggle_remoteControlIsSubject.isOn;
		input_remoteControlTargetID.interactable = toggle_remoteControlIsSubject.isOn;
		input_remoteControlTime.interactable =
		toggle_remoteControlIsNeedBoth.interactable =
		input_remoteControlRotation.interactable =
		input_remoteControlScaleX.interactable =
		input_remoteControlScaleY.interactable =
		input_remoteControlPositionX.interactable =
		input_remoteControlPositionY.interactable = toggle_remoteControlIsSubject.isOn;
	}
}
