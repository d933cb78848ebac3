using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: the statics of the game and of the engine stand-in set back as a new
/// process would have them, a save folder of its own, and the start's scene.
/// </summary>
public static class Play
{
    public static Host Fresh(string _saveFolder = null)
    {
        ResetStatics();
        Engine.PersistentDataPath = _saveFolder ?? Directory.CreateTempSubdirectory().FullName;
        Engine.Errors.Clear();
        return new Host();
    }

    /// <summary>
    /// A level started from the level select, the splash and menu passed as a player would.
    /// </summary>
    public static Host Level(string _code, int _seed = 1, string _saveFolder = null, int _difficulty = 1)
    {
        Host host = Fresh(_saveFolder);
        UnityEngine.Random.InitState(_seed);
        host.Run("key");
        Press(host, "BtnLevelSelect");
        Press(host, "BtnPrev");
        while (GameManager.PlayerData.Data.DifficultySelection != _difficulty) Press(host, "BtnDifficulty");
        GUIUtility.systemCopyBuffer = _code;
        Press(host, "BtnCustomLevel");
        return host;
    }

    // Clicks a button as a player would: one that isn't on screen or isn't enabled fails the test.
    public static void Press(Host _host, string _button) => Assert.Equal("", _host.Run("button " + _button));

    public static GridTile Tile(int _x, int _y) => GridManager.Ini.GridTiles[_x, _y];

    // Puts a piece on the board through the game's spawn event.
    public static GridObject Spawn(int _x, int _y, bool _isBlack, GridObject.PieceType _type)
    {
        EventManager.SpawnPiece(new Vector2Int(_x, _y), _isBlack, _type);
        return Tile(_x, _y).ChildObj;
    }

    /// <summary>
    /// Wins a level started from "8,4|1,8|^" with the seed 2: a pawn placed, moved up two, and
    /// after the first wave moved onto the top row, which it locks.
    /// </summary>
    public static void Win(Host _host)
    {
        _host.Run("click 5 0");
        _host.Run("drag 5 0 5 2");
        EndTurn(_host);
        _host.Run("drag 5 2 5 3");
        Assert.Equal("You win!", Text(_host, "GameOverHero"));
    }

    // The save file of the folder's game, as the game reads it.
    public static SaveFile Save(string _folder) => JsonUtility.FromJson<SaveFile>(File.ReadAllText(Directory.GetFiles(_folder, "*.dat")[0]));

    public static string State() => GameStateManager.StateQueue.Peek().ToString();

    // Frames until the condition holds.
    public static void Until(Host _host, Func<bool> _condition)
    {
        for (int i = 0; i < 3000 && !_condition(); i++) _host.Frames(1);
        Assert.True(_condition());
    }

    public static void EndTurn(Host _host)
    {
        Press(_host, "BtnAdvance");
        Until(_host, () => !GameManager.LockInteraction && CommandManager.CommandQueue.Count == 0);
    }

    // The text of the active Text object with that name, or null.
    public static string Text(Host _host, string _name)
    {
        foreach (Component c in _host.Active<Text>())
        {
            if (c.name == _name) return ((Text)c).text;
        }
        return null;
    }

    static Dictionary<FieldInfo, object> Initial;

    // The first call records each static's first value; later calls put copies of them back.
    static void ResetStatics()
    {
        bool first = Initial == null;
        Initial ??= new Dictionary<FieldInfo, object>();
        foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type.Name.Contains('<')) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral || field.IsInitOnly) continue;
                    if (first) Initial[field] = Copy(field.GetValue(null));
                    else field.SetValue(null, Copy(Initial[field]));
                }
            }
        }
    }

    static object Copy(object _value)
    {
        if (_value is Array array) return array.Clone();
        if (_value is ICollection collection && collection.Count == 0) return Activator.CreateInstance(_value.GetType());
        if (_value is IList) return Activator.CreateInstance(_value.GetType(), _value);
        return _value;
    }
}
