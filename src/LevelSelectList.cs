/*
 * Ordered list of level assets in the scene, reached through the static Ini that Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectList : MonoBehaviour
{
    public List<LevelSelectData> LevelList;
    public static LevelSelectList Ini;

    void Awake()
    {
        Ini = this;
    }
}
