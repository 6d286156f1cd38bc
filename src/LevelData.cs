/*
 * Holds one serializable grid level: its size, start cell, a flat wall/floor flag array, star
 * cells, invisible floor cells, and groups of blocks with the track nodes they run on. The editing
 * methods (AddStar, ToggleVisibility, PlaceBlock, PlaceTrack) toggle an entry at a cell: a second
 * call on the same cell removes what the first added. After every track edit, TidyTracks rebuilds
 * each node's neighbour bitmask, using bit 1 for y + 1, 2 for x + 1, 4 for y - 1 and 8 for x - 1.
 * HFlip and VFlip mirror every stored cell and swap the matching bits, so the mirrored level stays
 * consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class LevelData
{
  public enum TileType
  {
    Floor,
    IntWall,
    ExtWall,
  }

  /// <summary>
  /// Grid size in cells; Tiles is expected to hold exactly Cols * Rows entries, which
  /// InitialiseTilesArray enforces.
  /// </summary>
  public int        Cols = 5, Rows = 5;
  public Vector2Int Start = Vector2Int.zero;
  public bool       bonus;
  public List<Vector2Int> stars;
  public List<Vector2Int> invisFloors;
  public List<BlockTrack> blockTracks;
  /// <summary>
  /// Row-major: cell (x, y) sits at index y * Cols + x, so with 5 columns cell (3, 1) is entry 8.
  /// </summary>
  public bool[]           Tiles;

  /// <summary>
  /// Mirrors left to right: Tiles, Start, stars, invisFloors, blocks and track nodes move, and each
  /// node's x + 1 and x - 1 directions swap.
  /// </summary>
  public void HFlip()
  {
    for (int i = 0; i < Rows; i++)
    {
      // FloorToInt(Cols * 0.5) pairs are swapped per row; with 5 columns that is two swaps (0 with
      // 4, 1 with 3), and the middle column 2 stays put.
      for (int j = 0; j < Mathf.FloorToInt(Cols * 0.5f); j++)
      {
        bool left = Tiles[i * Cols + j];
        Tiles[i * Cols + j]                 = Tiles[i * Cols + Cols - j - 1];
        Tiles[(i * Cols) + Cols - j - 1] = left;
      }
    }
    // Column x maps to Cols - x - 1, so with 5 columns x = 0 becomes 4 and x = 2 stays 2.
    Start.x = Cols - Start.x - 1;
    if (stars != null && stars.Count > 0)
    {
      for (int j = 0; j < stars.Count; j++)
      {
        stars[j] = new Vector2Int(Cols - stars[j].x - 1, stars[j].y);
      }
    }
    // Bits 2 and 8 are the x + 1 and x - 1 neighbours in TidyTracks' encoding, so they trade
    // places when columns are mirrored.
    MirrorFloorsAndTracks(c => new Vector2Int(Cols - c.x - 1, c.y), 2, 8);
  }

  /// <summary>
  /// Mirrors top to bottom, the same way HFlip mirrors columns: whole rows swap, the middle row of
  /// an odd height stays, the same things move, and each node's y + 1 and y - 1 directions swap.
  /// </summary>
  public void VFlip()
  {
    for (int i = 0; i < Mathf.FloorToInt(Rows * 0.5f); i++)
    {
      for (int j = 0; j < Cols; j++)
      {
        bool top = Tiles[i * Cols + j];
        Tiles[i * Cols + j]                 = Tiles[(Rows - i - 1) * Cols + j];
        Tiles[(Rows - i - 1) * Cols + j] = top;
      }
    }
    Start.y = Rows - Start.y - 1;
    if (stars != null && stars.Count > 0)
    {
      for (int j = 0; j < stars.Count; j++)
      {
        stars[j] = new Vector2Int(stars[j].x, Rows - stars[j].y - 1);
      }
    }
    // Bits 1 and 4 are the y + 1 and y - 1 neighbours, so a vertical mirror swaps them.
    MirrorFloorsAndTracks(c => new Vector2Int(c.x, Rows - c.y - 1), 1, 4);
  }

  /// <summary>
  /// Moves invisFloors, blocks and track nodes to their mirrored cells, and swaps each node's
  /// directions a and b, which face each other across the mirror.
  /// </summary>
  private void MirrorFloorsAndTracks(Func<Vector2Int, Vector2Int> mirror, int a, int b)
  {
    if (invisFloors != null)
    {
      for (int j = 0; j < invisFloors.Count; j++)
      {
        invisFloors[j] = mirror(invisFloors[j]);
      }
    }
    if (blockTracks != null)
    {
      foreach (BlockTrack bt in blockTracks)
      {
        for (int j = 0; j < bt.blocks.Count; j++)
        {
          bt.blocks[j] = mirror(bt.blocks[j]);
        }
        foreach (BlockTrack.Node node in bt.track)
        {
          node.coords     = mirror(node.coords);
          // Clears both bits, then sets each from the other's old value; with a = 2 and b = 8,
          // directions 3 (bits 1 and 2) becomes 1 | 8 = 9, and other bits are kept.
          node.directions = (node.directions & ~(a | b)) | ((node.directions & a) != 0 ? b : 0) | ((node.directions & b) != 0 ? a : 0);
        }
      }
    }
  }

  /// <summary>
  /// Reallocates only when the array is missing or its length no longer matches Cols * Rows; that
  /// also empties stars and invisFloors but leaves blockTracks and Start untouched. When the size
  /// already matches, nothing changes.
  /// </summary>
  public void InitialiseTilesArray()
  {
    if (Tiles == null || Tiles.Length != Cols * Rows)
    {
      Tiles      = new bool[Cols * Rows];
      stars      = new List<Vector2Int>();
      invisFloors = new List<Vector2Int>();
    }
  }

  /// <summary>
  /// Toggles a star at pos; stars must already exist, as InitialiseTilesArray creates it.
  /// </summary>
  public void AddStar(Vector2Int pos)
  {
    if (stars.Contains(pos))
    {
      stars.Remove(pos);
    }
    else
    {
      stars.Add(pos);
    }
  }

  /// <summary>
  /// Toggles whether pos is an invisible floor, in the same way AddStar toggles stars.
  /// </summary>
  public void ToggleVisibility(Vector2Int pos)
  {
    if (invisFloors.Contains(pos))
    {
      invisFloors.Remove(pos);
    }
    else
    {
      invisFloors.Add(pos);
    }
  }

  public void ClearBlockTracks()
  {
    blockTracks = new List<BlockTrack>();
  }

  /// <summary>
  /// Toggles a block at coords. Groups are checked in list order, and the first group that already
  /// has the block, has a track node at coords, or has a block in an orthogonal neighbour cell
  /// receives the change. A cell touching two groups joins only the earlier one, so groups are
  /// never merged.
  /// </summary>
  public void PlaceBlock(Vector2Int coords)
  {
    if (blockTracks == null || blockTracks.Count == 0)
    {
      blockTracks = new List<BlockTrack>();
      BlockTrack bt = new BlockTrack();
      bt.blocks.Add(coords);
      blockTracks.Add(bt);
      bt.track.Add(new BlockTrack.Node(coords, track : 0, start : true));
    }
    else
    {
      for (int i = 0; i < blockTracks.Count; i++)
      {
        if (blockTracks[i] != null)
        {
          // Removing the last block from a group that also has no track nodes drops the whole
          // group.
          if (blockTracks[i].blocks.Contains(coords))
          {
            blockTracks[i].blocks.Remove(coords);
            if (blockTracks[i].blocks.Count == 0 && blockTracks[i].track.Count == 0)
            {
              blockTracks.RemoveAt(i);
            }
            return;
          }

          if (blockTracks[i].HasTrack(coords) > -1          ||
              blockTracks[i].blocks.Contains(new Vector2Int(coords.x - 1, coords.y)) ||
              blockTracks[i].blocks.Contains(new Vector2Int(coords.x + 1, coords.y)) ||
              blockTracks[i].blocks.Contains(new Vector2Int(coords.x, coords.y - 1)) ||
              blockTracks[i].blocks.Contains(new Vector2Int(coords.x, coords.y + 1)))
          {
            blockTracks[i].blocks.Add(coords);
            return;
          }
        }
      }

      // No group claimed the cell, so the block starts its own group with a start node under it.
      BlockTrack newBt = new BlockTrack();
      newBt.blocks.Add(coords);
      blockTracks.Add(newBt);
      if (newBt.track.Count == 0)
      {
        newBt.track.Add(new BlockTrack.Node(coords, track : 0, start : true));
      }
    }
  }

  /// <summary>
  /// Toggles a track node at coords and recomputes every node's direction bits afterwards. Only
  /// track adjacency counts for joining a group here; nearby blocks do not.
  /// </summary>
  public void PlaceTrack(Vector2Int coords)
  {
    if (blockTracks == null || blockTracks.Count == 0)
    {
      blockTracks = new List<BlockTrack>();
      BlockTrack bt = new BlockTrack();
      bt.track.Add(new BlockTrack.Node(coords, track : 0, start : true));
      blockTracks.Add(bt);
      TidyTracks();
    }
    else
    {
      for (int i = 0; i < blockTracks.Count; i++)
      {
        if (blockTracks[i] != null)
        {
          // HasTrack returns the node's index or -1, which is why it is compared with -1 and then
          // passed to RemoveAt.
          if (blockTracks[i].HasTrack(coords) > -1)
          {
            blockTracks[i].track.RemoveAt(blockTracks[i].HasTrack(coords));
            if (blockTracks[i].track.Count == 0 && blockTracks[i].blocks.Count == 0)
            {
              blockTracks.RemoveAt(i);
            }
            TidyTracks();
            return;
          }

          // Only the four orthogonal neighbours count, and only nodes in the same group, so a node
          // touching a node of another group stays separate and is not linked to it.
          if (blockTracks[i].HasTrack(new Vector2Int(coords.x - 1, coords.y)) > -1 ||
              blockTracks[i].HasTrack(new Vector2Int(coords.x + 1, coords.y)) > -1 ||
              blockTracks[i].HasTrack(new Vector2Int(coords.x, coords.y - 1)) > -1 ||
              blockTracks[i].HasTrack(new Vector2Int(coords.x, coords.y + 1)) > -1)
          {
            blockTracks[i].track.Add(new BlockTrack.Node(coords, track : 0, start : true));
            TidyTracks();
            return;
          }
        }
      }

      BlockTrack newBt = new BlockTrack();
      newBt.track.Add(new BlockTrack.Node(coords, track : 0, start : true));
      blockTracks.Add(newBt);
      TidyTracks();
    }
  }

  /// <summary>
  /// For every node, sets or clears one bit per orthogonal neighbour found in the same group; nodes
  /// in other groups are ignored, so two groups side by side stay unlinked.
  /// </summary>
  private void TidyTracks()
  {
    if (blockTracks == null || blockTracks.Count == 0)
    {
      return;
    }
    for (int i = 0; i < blockTracks.Count; i++)
    {
      if (blockTracks[i] != null && blockTracks[i].track != null && blockTracks[i].track.Count > 0)
      {
        for (int j = 0; j < blockTracks[i].track.Count; j++)
        {
          Vector2Int coords = blockTracks[i].track[j].coords;
          int        count  = 0;
          if (blockTracks[i].HasTrack(new Vector2Int(coords.x, coords.y + 1)) > -1)
          {
            count++;
            blockTracks[i].track[j].AddDirection(1);
          }
          else
          {
            blockTracks[i].track[j].RemoveDirection(1);
          }
          if (blockTracks[i].HasTrack(new Vector2Int(coords.x + 1, coords.y)) > -1)
          {
            count++;
            blockTracks[i].track[j].AddDirection(2);
          }
          else
          {
            blockTracks[i].track[j].RemoveDirection(2);
          }
          if (blockTracks[i].HasTrack(new Vector2Int(coords.x, coords.y - 1)) > -1)
          {
            count++;
            blockTracks[i].track[j].AddDirection(4);
          }
          else
          {
            blockTracks[i].track[j].RemoveDirection(4);
          }
          if (blockTracks[i].HasTrack(new Vector2Int(coords.x - 1, coords.y)) > -1)
          {
            count++;
            blockTracks[i].track[j].AddDirection(8);
          }
          else
          {
            blockTracks[i].track[j].RemoveDirection(8);
          }

          // Terminal shown unless the node has exactly two neighbours: ends (1), isolated nodes
          // (0) and junctions (3 or 4) all show it. For example, (2, 3) between (1, 3) and (3, 3)
          // gets 8 | 2 = 10 with count 2 and no terminal.
          blockTracks[i].track[j].showTerminal = count != 2;
        }
      }
    }
  }

  /// <summary>
  /// Replaces all groups with two fixed ones; each group has its ends flagged as start nodes and
  /// carries a block on one end.
  /// </summary>
  public void SetupBlockTrack()
  {
    blockTracks = new List<BlockTrack>();

    BlockTrack bt = new BlockTrack();
    bt.track.Add(new BlockTrack.Node(new Vector2Int(1, 3), track : 2, start : true));
    // The track values equal the bits TidyTracks would compute: (2, 3) has neighbours at x - 1, x
    // + 1 and y + 1, giving 8 + 2 + 1 = 11, and (5, 5) with y - 1 and y + 1 gives 4 + 1 = 5.
    bt.track.Add(new BlockTrack.Node(new Vector2Int(2, 3), track : 11));
    bt.track.Add(new BlockTrack.Node(new Vector2Int(2, 4), track : 4, start : true));
    bt.track.Add(new BlockTrack.Node(new Vector2Int(3, 3), track : 8, start : true));
    bt.blocks.Add(new Vector2Int(3, 3));
    blockTracks.Add(bt);

    bt = new BlockTrack();
    bt.track.Add(new BlockTrack.Node(new Vector2Int(5, 4), track : 1, start : true));
    bt.track.Add(new BlockTrack.Node(new Vector2Int(5, 5), track : 5));
    bt.track.Add(new BlockTrack.Node(new Vector2Int(5, 6), track : 4, start : true));
    bt.blocks.Add(new Vector2Int(5, 6));
    blockTracks.Add(bt);
  }
}
