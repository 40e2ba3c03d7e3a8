/*
 * Collectible pickup carrying an item name, with the base collection behaviour.
 */
using UnityEngine;

public class MissionItem : Collectible {

	public string itemName;
}
