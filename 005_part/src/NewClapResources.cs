/*
 * Asset that holds the sprite animation sets a clapping character draws from, grouped by the state
 * or transition they play.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewClapResources : ScriptableObject
{
    /// <summary>
    /// NewClap picks one of these at random and keeps it for that instance's life in the pool.
    /// </summary>
    public List<SpriteAnimation> standAnims = new List<SpriteAnimation>();

    /// <summary>
    /// NewClap indexes these lists by (int)ClapPosition, so each one needs an entry for every
    /// position it can be asked for.
    /// </summary>
    public List<SpriteAnimation> clapToReadyAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> readyAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> standToClapAnims = new List<SpriteAnimation>();

    public List<SpriteAnimation> clapAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> clapToClapAnims = new List<SpriteAnimation>();

    public List<SpriteAnimation> standToReadyAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> readyToStandAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> clapToStandAnims = new List<SpriteAnimation>();

    /// <summary>
    /// Each list belongs to a target clap position and is indexed by the position the character is
    /// coming from.
    /// </summary>
    public List<SpriteAnimation> readyToClapLowAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> readyToClapMidAnims = new List<SpriteAnimation>();
    public List<SpriteAnimation> readyToClapHighAnims = new List<SpriteAnimation>();
}
