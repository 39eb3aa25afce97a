/*
 * Asset listing the levels of one world, from which LevelManager picks one at random.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorldData", menuName = "Crashy/WorldData", order = 1)]
public class WorldData : ScriptableObject 
{
	public LevelData[] levels;
}
