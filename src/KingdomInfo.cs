/*
 * Stores one kingdom's name, citizen count, housing and resource totals as public fields.
 */
using UnityEngine;
public class KingdomInfo : MonoBehaviour
{
    public string Name;
    public int NCitizens;
    public int Housing;
    public int Food;
    public int Wood;
    public int Stone;
    public int Iron;
    public int Gold;

}
