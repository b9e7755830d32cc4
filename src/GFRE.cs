/*
 * Shared game declarations: the fixed order of the four note colors, the kinds of loop melody, and
 * the input direction for each note color.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains classes and declarations that are shared across the game.
/// </summary>
public static class GFRE
{
    public static readonly List<NoteColor> colorOrder = new List<NoteColor>
    {
        NoteColor.Red,
        NoteColor.Yellow,
        NoteColor.Blue,
        NoteColor.Green
    };

    public enum NoteColor
    {
        Red,
        Yellow,
        Blue,
        Green,
        COUNT
    }
    
    public enum LoopMelody
    {
        Intro,
        Tutorial,
        Game,
        /// <summary>
        /// Game1 and Game2 share values with Tutorial and Game, so a switch over LoopMelody cannot
        /// list them as separate cases.
        /// </summary>
        Game1 = Tutorial,
        Game2 = Game
    }

    public static Direction NoteColorToDirection(NoteColor color)
    {
        switch (color)
        {
            case NoteColor.Red:
                return Direction.Right;
            case NoteColor.Yellow:
                return Direction.Up;
            case NoteColor.Blue:
                return Direction.Left;
            // Green and also COUNT map to Down.
            default:
                return Direction.Down;
        }
    }
}
