/*
 * Holds one objective's data as a Unity component: an id, a name, eight requirement values, three
 * reward values, a claimed flag, a status flag and a text, with properties that just read and
 * write the matching fields.
 */
using UnityEngine;

//SINGLE OBJECTIVE
public class SingleObjective : MonoBehaviour {

	public int Id;
	/// <summary>
	/// This field hides the name inherited from UnityEngine.Object, so Name reads and writes this
	/// string, not the game object's name.
	/// </summary>
	public string name;
	public int requirement1;
	public int requirement2;
	public int requirement3;
	public int requirement4;
	public int requirement5;
	public int requirement6;
	public int requirement7;
	public int requirement8;
	public int reward1;
	public int reward2;
	public int reward3;
	public bool ClaimedReward;
	/// <summary>
	/// Being private and unmarked, text is not serialized or shown in the Inspector; it only holds
	/// a value once Text is set at runtime.
	/// </summary>
	string text;
	public bool Status;

	public string Name {
		get{ return name;}
		set{ name = value;}
	}
	public int Requirement1 {
		get{ return requirement1;}
		set{ requirement1 = value;}
	}
	public int Requirement2 {
		get{ return requirement2;}
		set{ requirement2 = value;}
	}
	public int Requirement3 {
		get{ return requirement3;}
		set{ requirement3 = value;}
	}
	public int Requirement4 {
		get{ return requirement4;}
		set{ requirement4 = value;}
	}
	public int Requirement5 {
		get{ return requirement5;}
		set{ requirement5 = value;}
	}
	public int Requirement6 {
		get{ return requirement6;}
		set{ requirement6 = value;}
	}
	public int Requirement7 {
		get{ return requirement7;}
		set{ requirement7 = value;}
	}
	public int Requirement8 {
		get{ return requirement8;}
		set{ requirement8 = value;}
	}
	public int Reward1 {
		get{ return reward1;}
		set{ reward1 = value;}
	}
	public int Reward2 {
		get{ return reward2;}
		set{ reward2 = value;}
	}
	public int Reward3 {
		get{ return reward3;}
		set{ reward3 = value;}
	}
	public string Text {
		get{ return text;}
		set{ text = value;}
	}
}
