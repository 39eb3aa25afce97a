/*
 * Asset describing one level: the scene name loaded as its layout, and the cars it allows, each
 * paired with an integer weight. Each lane can also override the allowed cars and set a minimum
 * and maximum spawn delay.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "Crashy/LevelData", order = 1)]
public class LevelData : ScriptableObject
{

    [System.Serializable]
    public struct CarData
    {
        public int weight;
        public Car carObject;
    }

    [System.Serializable]
    public struct LaneData
    {
        public CarData[] overrideAllowedCars;
        public float delaySpawnTimeMin;
        public float delaySpawnTimeMax;
    }


    public string layout;

    public CarData[] allowedCars;
    public LaneData left;
    public LaneData right;
}
