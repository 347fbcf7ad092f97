using System;
using UnityEngine;
/// <summary>
/// The designer's settings for a level, filled in the scene's asset.
/// </summary>
public class DesignSettings : ScriptableObject
{
    public Level CurrentLevel;

    /// <summary>
    /// The grid's size, and the ranges that the bombs and pots are rolled from (y excluded).
    /// </summary>
    [Serializable]
    public class Level
    {
        public Vector2Int Dimensions;
        public Vector2Int MinMaxEnemys;
        public Vector2Int MinMaxPots;
    }
}
