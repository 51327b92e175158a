/*
 * Component holding a reward's id, name and amount; the properties wrap the fields, and only name
 * and amount are public fields.
 */
using UnityEngine;

public class SingleReward : MonoBehaviour
{
    private int id;
	public string name;
	public int amount;

    public int Id { get => id; set => id = value; }
    public string Name { get => name; set => name = value; }
    public int Amount { get => amount; set => amount = value; }

	
}
