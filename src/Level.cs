/*
 * Builds a grid level from its LevelData: a ring of exterior walls (left out on bonus levels),
 * interior wall cubes where Tiles is true, and paintable floor tiles everywhere else, plus
 * optional stars and moving blocks that run on tracks. Init applies any flips to the data before
 * BuildLevel, so the scene matches the flipped layout. During play, GetTargetCoords slides a move
 * across the grid until something stops it. On the way it pushes moving blocks through
 * ProcessNode, MoveBlocks and RelocateBlocks, which keep the LevelData block coordinates and the
 * m_MovingBlocks lookup in step. PaintTile counts tiles that take new paint against tiles painted
 * again, reports completion to the LevelController, and drives star blinking and collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DallaVo;

/// <summary>
/// Sits on the level root. Every tile, wall, star and rail is created as a descendant of it, and
/// ClearLevel destroys all children before each rebuild.
/// </summary>
public class Level : MonoBehaviour
{
    #region Inspector Variables

    [SerializeField]
    private int m_MinMoves = 9999;

    /// <summary>
    /// Writes through this setter are ignored while m_PreserveMoves is set, so the serialized value
    /// survives.
    /// </summary>
    public int MinMoves
    {
        get { return m_MinMoves; }
        set
        {
            if (!m_PreserveMoves)
                m_MinMoves = value;
        }
    }

    [SerializeField]
    private int m_BonusMoves = 10;

    public int BonusMoves
    {
        get { return m_BonusMoves; }
        set
        {
            m_BonusMoves = value;
        }
    }

    [SerializeField]
    private bool m_PreserveMoves;
    [SerializeField]
    private bool m_Breather;
    /// <summary>
    /// Gates every moving-block path. When false, m_MovingBlocks and m_TrackElements are never
    /// created, and CheckMovingBlockPositions and ColorTrack return at once.
    /// </summary>
    [SerializeField]
    private bool m_HasMovingBlocks;

    public bool Breather { get { return m_Breather; } }

    /// <summary>
    /// HFlip and VFlip only ever set these to true; nothing in this class sets them back to false.
    /// </summary>
    [SerializeField]
    private bool m_HFlip = true;
    [SerializeField]
    private bool m_VFlip = true;
    /// <summary>
    /// Baseline for the star penalties in PaintTile: the three stars start blinking at 1x, 1.5x and
    /// 2x this many repaints.
    /// </summary>
    [SerializeField]
    private int m_OverPaintAllowance = 10;
    [SerializeField]
    private LevelData m_LevelData;
    public LevelData levelData { get { return m_LevelData; } }

    /// <summary>
    /// These are serialized but hidden, so an editor-time BuildLevel keeps its tile references with
    /// the scene. ClearLevel nulls them and CreateParents recreates them.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Transform m_FloorTilesParent;
    [SerializeField]
    [HideInInspector]
    private Transform m_IntWallTilesParent;
    [SerializeField]
    [HideInInspector]
    private Transform m_ExtWallTilesParent;
    [SerializeField]
    [HideInInspector]
    private List<Transform> m_FloorTiles;
    [SerializeField]
    [HideInInspector]
    private List<Transform> m_IntWallTiles;
    [SerializeField]
    [HideInInspector]
    private List<Transform> m_ExtWallTiles;

    public Vector2Int StartPos { get { return m_LevelData.Start; } }
    /// <summary>
    /// Cols and Rows describe the interior grid; the built scene adds one border cell on every
    /// side.
    /// </summary>
    public int Cols { get { return m_LevelData.Cols; } }
    public int Rows { get { return m_LevelData.Rows; } }
    public int OverPaintAllowance { get { return m_OverPaintAllowance; } }
    public List<Transform> IntWallTiles { get { return m_IntWallTiles; } }
    public List<Transform> ExtWallTiles { get { return m_ExtWallTiles; } }

    public bool hFlip { get { return m_HFlip; } }
    public bool vFlip { get { return m_VFlip; } }

    #endregion

    #region Private Variables

    /// <summary>
    /// Added after ToVector3 wherever 0-based grid coordinates must match a tile's position,
    /// because BuildLevel places interior tiles at indices 1..Cols and 1..Rows, with index 0 as the
    /// border ring.
    /// </summary>
    Vector3 m_VectorConvOffset = new Vector3(1, 0, 1);

    /// <summary>
    /// Maps each moving block's current grid coordinates to its transform. RelocateBlocks rekeys
    /// the entries whenever blocks move.
    /// </summary>
    Dictionary<Vector2Int, Transform> m_MovingBlocks;
    LevelController m_LevelController;
    /// <summary>
    /// BuildLevel resets both counters; PaintTile increments exactly one of them per call that
    /// finds a floor tile.
    /// </summary>
    int m_TilesPainted;
    int m_OverPaint;

    public int OverPaint { get { return m_OverPaint; } }
    Color m_PaintColor;
    public Color PaintColor { get { return m_PaintColor; } }
    Color m_WaterColor;
    public Color WaterColor { get { return m_WaterColor; } }

    /// <summary>
    /// Stays unset when stars are off or the star data is too short, which PaintTile checks before
    /// use.
    /// </summary>
    GameObject[] m_StarGOs;
    bool[] m_StarsCollected;

    List<Renderer> m_TrackElements;

    int m_BlockCount;
    /// <summary>
    /// Shared by every MoveBlock coroutine. MoveBlocks clears it, and the first coroutine whose
    /// wait ends sets it. That releases the other blocks' waits, so the whole track moves together.
    /// </summary>
    public bool m_BlockMoving;
    float m_BlockSpeed;

    [SerializeField]
    [HideInInspector]
    private Transform m_WallParent;


    #endregion

    #region Public Functions

    /// <summary>
    /// Flips must run before BuildLevel, because BuildLevel reads m_LevelData. The collected-star
    /// flags are allocated only here, so PaintTile must not run before Init.
    /// </summary>
    public void Init(LevelController levelController, Color paintColor, Color waterColor, bool hFlip, bool vFlip, bool whiteBG = false)
    {
        if (hFlip) HFlip();
        if (vFlip) VFlip();

        BuildLevel();
        m_LevelController = levelController;
        m_PaintColor = paintColor;
        m_WaterColor = waterColor;

        if (whiteBG) BuildWalls();

        m_StarsCollected = new bool[3];
    }

    /// <summary>
    /// Snaps each moving block's transform to the world position of its stored grid coordinates.
    /// Blocks that have no dictionary entry are skipped.
    /// </summary>
    public void CheckMovingBlockPositions()
    {
        if (!m_HasMovingBlocks) return;

        for (int j = 0; j < m_LevelData.blockTracks.Count; j++)
        {
            for (int i = 0; i < m_LevelData.blockTracks[j].blocks.Count; i++)
            {
                if (m_MovingBlocks.ContainsKey(m_LevelData.blockTracks[j].blocks[i]))
                {
                    m_MovingBlocks[m_LevelData.blockTracks[j].blocks[i]].position = m_LevelData.blockTracks[j].blocks[i].ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;
                }
            }
        }
    }

    /// <summary>
    /// Steps from startCoords one cell at a time along direction until it reaches a stopping cell,
    /// then returns the cell just before it. For example, moving +x from (2,1) in a 4-column level
    /// checks (3,1), finds x = 4 out of range, and returns (3,1). The count cap ends the loop after
    /// 1000 steps, so a zero direction returns startCoords.
    /// </summary>
    public Vector2Int GetTargetCoords(Vector2Int startCoords, Vector2Int direction)
    {
        var x = startCoords.x;
        var y = startCoords.y;

        var isValid = false;
        var count = 0;

        while (!isValid && count++ < 1000)
        {
            x += direction.x;
            y += direction.y;

            // Leaving the grid always stops the move, which matters most on bonus levels because
            // they have no border walls.
            if (x < 0 || x >= m_LevelData.Cols || y < 0 || y >= m_LevelData.Rows)
            {
                isValid = true;
            }

            else
            {
                if (m_HasMovingBlocks)
                {
                    // In Tiles, true marks a wall, so isValid here means the move stops.
                    isValid = m_LevelData.Tiles[y * m_LevelData.Cols + x];

                    // A non-wall cell that holds a moving block defers to ProcessNode. ProcessNode
                    // stops the move when the block's track node lacks this direction, and
                    // otherwise pushes the track's blocks one cell. RelocateBlocks updates the
                    // coordinates immediately, so the next step of this loop can meet the same
                    // block again on its new cell.
                    if (!isValid && m_LevelData.blockTracks != null && m_LevelData.blockTracks.Count > 0)
                    {
                        for (int j = 0; j < m_LevelData.blockTracks.Count; j++)
                        {
                            if (m_LevelData.blockTracks[j].blocks != null && m_LevelData.blockTracks[j].blocks.Count > 0)
                            {
                                for (int i = 0; i < m_LevelData.blockTracks[j].blocks.Count; i++)
                                {
                                    var coords = new Vector2Int(x, y);
                                    if (m_LevelData.blockTracks[j].blocks[i] == coords)
                                    {
                                        isValid = ProcessNode(j, i, coords, direction);
                                    }
                                }
                            }
                        }
                    }
                }

                else if (m_LevelData.bonus)
                {
                    // Invisible floors stop the move, and the extra step makes the result land on
                    // them instead of the cell before. For example, moving +x from (0,0) with
                    // (1,0) invisible advances x to 2, and the function returns (1,0).
                    isValid = m_LevelData.Tiles[y * m_LevelData.Cols + x] || m_LevelData.invisFloors.Contains(new Vector2Int(x, y));

                    if (m_LevelData.invisFloors.Contains(new Vector2Int(x, y)))
                    {
                        x += direction.x;
                        y += direction.y;
                    }
                }

                else
                {
                    isValid = m_LevelData.Tiles[y * m_LevelData.Cols + x];
                }
            }
        }

        // Backs off one step from the stopping cell.
        return new Vector2Int(x, y) - direction;
    }

    /// <summary>
    /// Commits the move to the data first through RelocateBlocks, then animates each block. The
    /// transforms come back in blocks-list order, so blocks[i] pairs with its own target.
    /// </summary>
    void MoveBlocks(int btIndex, Vector2Int direction)
    {
        // Cleared before the coroutines start, so each of them waits for the player again.
        m_BlockMoving = false;

        var blocks = RelocateBlocks(btIndex, direction);
        m_BlockCount = 0;

        for (int i = 0; i < m_LevelData.blockTracks[btIndex].blocks.Count; i++)
        {
            StartCoroutine(MoveBlock(blocks[i], m_LevelData.blockTracks[btIndex].blocks[i].ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset, direction, btIndex, i));
        }
    }

    /// <summary>
    /// Waits until the player's world position reaches or passes the block along the axis of the
    /// move (z for y moves, x for x moves), or until another block in the batch has already
    /// started.
    /// </summary>
    IEnumerator MoveBlock(Transform block, Vector3 newPos, Vector2Int direction, int btIndex, int bIndex)
    {
        if (direction.y > 0)
        {
            yield return new WaitUntil(() => m_LevelController.Player.transform.position.z >= block.position.z || m_BlockMoving);
        }

        else if (direction.y < 0)
        {
            yield return new WaitUntil(() => m_LevelController.Player.transform.position.z <= block.position.z || m_BlockMoving);
        }

        else if (direction.x > 0)
        {
            yield return new WaitUntil(() => m_LevelController.Player.transform.position.x >= block.position.x || m_BlockMoving);
        }

        else
        {
            yield return new WaitUntil(() => m_LevelController.Player.transform.position.x <= block.position.x || m_BlockMoving);
        }

        var startPos = block.position;
        // The target is read from the data when the wait ends, not when the coroutine started.
        var endPos = m_LevelData.blockTracks[btIndex].blocks[bIndex].ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;

        //Only process block speed if this is the first one
        if (!m_BlockMoving)
        {
            // Speed falls as distance grows, and the divisor is floored at 1. A block 1 unit away
            // gets MoveSpeed / 2, so t reaches 1 after 2 / MoveSpeed seconds. Every later block in
            // the batch reuses this value.
            m_BlockSpeed = m_LevelController.Player.MoveSpeed / Mathf.Max(1, Vector3.Distance(startPos, endPos) + 1);
        }

        m_BlockMoving = true;

        var t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * m_BlockSpeed;
            // Lerp clamps t to 1, so the last frame lands exactly on endPos.
            block.position = Vector3.Lerp(startPos, endPos, t);
            yield return null;
        }
    }

    /// <summary>
    /// Shifts every block of the track by direction in LevelData and rekeys m_MovingBlocks. All old
    /// keys are removed before any new ones are added, because Dictionary.Add throws on a
    /// duplicate: blocks at (2,3) and (3,3) moving +x would otherwise collide on (3,3). Each
    /// block's coordinates must already be a key, or the indexer throws.
    /// </summary>
    List<Transform> RelocateBlocks(int bIndex, Vector2Int direction)
    {
        var newCoords = new List<Vector2Int>();
        var trans = new List<Transform>();

        for (int i = 0; i < m_LevelData.blockTracks[bIndex].blocks.Count; i++)
        {
            var coords = m_LevelData.blockTracks[bIndex].blocks[i];
            var block = m_MovingBlocks[coords];
            m_MovingBlocks.Remove(coords);
            m_LevelData.blockTracks[bIndex].blocks[i] = coords + direction;
            newCoords.Add(coords + direction);
            trans.Add(block);
        }

        for (int i = 0; i < newCoords.Count; i++)
        {
            m_MovingBlocks.Add(newCoords[i], trans[i]);
        }

        return trans;
    }

    //Return true if there is a wall where the player thinks there isn't
    bool ProcessNode(int btIndex, int bIndex, Vector2Int coords, Vector2Int direction)
    {
        // Direction bits follow GetWallCode: 1 is +y, 2 is +x, 4 is -y and 8 is -x. A null node
        // blocks nothing and moves nothing, so the block is passed over like floor.
        var invalid = false;
        var node = m_LevelData.blockTracks[btIndex].GetNode();

        if (node != null)
        {
            if (direction.y > 0)
            {
                if (!node.directions.HasByte(1))
                {
                    invalid = true;
                }

                else
                {
                    MoveBlocks(btIndex, direction);
                }
            }

            if (direction.x > 0)
            {
                if (!node.directions.HasByte(2))
                {
                    invalid = true;
                }

                else
                {
                    MoveBlocks(btIndex, direction);
                }
            }

            if (direction.y < 0)
            {
                if (!node.directions.HasByte(4))
                {
                    invalid = true;
                }

                else
                {
                    MoveBlocks(btIndex, direction);
                }
            }

            if (direction.x < 0)
            {
                if (!node.directions.HasByte(8))
                {
                    invalid = true;
                }

                else
                {
                    MoveBlocks(btIndex, direction);
                }
            }
        }

        return invalid;
    }

    /// <summary>
    /// Finds the floor tile at coords by matching positions with Vector3 ==, which Unity compares
    /// within a small tolerance. A successful Paint counts toward completion, and a refused one
    /// counts as overpaint. The star handling below runs even when no tile matches.
    /// </summary>
    public void PaintTile(Vector2Int coords, Color color, bool cheated = false)
    {
        var cPos = coords.ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;

        var go = m_FloorTiles.Where(t => t.position == cPos).FirstOrDefault();

        if (go)
        {
            var pt = go.GetComponent<PaintableTile>();

            if (pt.Paint(color, m_LevelController.m_PaintSides))
            {
                m_TilesPainted++;

                // Completion fires once the painted count reaches the number of floor tiles built.
                // Cheated paints still raise the count but never trigger completion themselves.
                if (!cheated && m_TilesPainted >= m_FloorTiles.Count)
                {
                    Debug.LogError(m_OverPaint + "/" + m_OverPaintAllowance);

                    m_LevelController.CompleteLevel(coords);
                }
            }
            else
            {
                m_OverPaint++;
            }

            // Track pieces under the tile take the multiplied form of the paint colour.
            ColorTrack(coords, color.ProcessColor(color, ColorMode.Multiply));
        }

        // With an allowance of 10, star 0 blinks from 10 overpaints on, star 1 from 15 and star 2
        // from 20. The trigger is set again on every later paint.
        if (LevelController.UseStars && m_StarGOs != null)
        {
            if (m_OverPaint >= m_OverPaintAllowance && m_StarGOs[0] && m_StarGOs[0].activeSelf)
            {
                m_StarGOs[0].GetComponent<Animator>().SetTrigger("blink");
            }
            if (m_OverPaint >= m_OverPaintAllowance * 1.5f && m_StarGOs[1] && m_StarGOs[1].activeSelf)
            {
                m_StarGOs[1].GetComponent<Animator>().SetTrigger("blink");
            }
            if (m_OverPaint >= m_OverPaintAllowance * 2 && m_StarGOs[2] && m_StarGOs[2].activeSelf)
            {
                m_StarGOs[2].GetComponent<Animator>().SetTrigger("blink");
            }

            for (int i = 0; i < 3; i++)
            {
                // A star is collected once, when a paint lands on its 0-based coords while its
                // object is active. Invisible stars stay active at zero scale, so they can still
                // be collected.
                if (m_StarGOs[i] && m_StarGOs[i].activeSelf && coords == levelData.stars[i])
                {
                    if (m_StarsCollected[i]) continue;
                    m_StarsCollected[i] = true;

                    DallaVo.HapticFeedback.ImpactVibrate(DallaVo.HapticFeedback.ImpactStyle.Heavy);

                    var a = m_StarGOs[i].GetComponent<Animator>();

                    if (a)
                    {
                        Debug.LogError("Star " + (i + 1) + " Collected!");

                        // Invisible stars skip the animation and the UI flight and only register
                        // the collection.
                        if (!LevelController.InvisibleStars)
                        {
                            a.SetTrigger("collected");
                            UIController.SlingStar(i, m_StarGOs[i].transform.position);
                        }
                        else
                        {
                            UIController.CollectStarSilent();
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Private Functions

    [EditorButton]
    void BuildLevel()
    {
        // On an inactive object this does nothing, leaving the previous tiles and counters as they
        // were.
        if (!gameObject.activeInHierarchy) return;
        m_TilesPainted = 0;
        m_OverPaint = 0;
        // ClearLevel and CreateParents must come before CreateTile, which adds to the parent
        // lists. Moving-block elements are built last because they search m_FloorTiles.
        ClearLevel();
        CreateParents();

        // Covers Cols+2 by Rows+2 cells, where indices 0 and Cols+1 or Rows+1 form the border
        // ring. Interior cell (i, j) reads Tiles at (j-1)*Cols + i-1, so in a 3x3 level (1,1)
        // reads index 0 and (3,3) reads index 8.
        for (int j = 0; j < m_LevelData.Rows + 2; j++)
        {
            for (int i = 0; i < m_LevelData.Cols + 2; i++)
            {
                // Invisible floor cells on bonus levels get no object at all.
                if (m_LevelData.bonus && m_LevelData.invisFloors.Contains(new Vector2Int(i - 1, j - 1))) continue;

                var type = LevelData.TileType.Floor;

                if (i == 0 || i == m_LevelData.Cols + 1 || j == 0 || j == m_LevelData.Rows + 1)
                {
                    if (m_LevelData.bonus)
                    {
                        continue;
                    }
                    else
                    {
                        type = LevelData.TileType.ExtWall;
                    }
                }
                else if (m_LevelData.Tiles[(j - 1) * m_LevelData.Cols + i - 1])
                {
                    type = LevelData.TileType.IntWall;
                }

                CreateTile(i, j, type);
            }
        }

        if (LevelController.UseStars)
        {
            CreateStars();
        }

        if (m_HasMovingBlocks)
        {
            CreateMovingWallsElements();
        }
    }

    /// <summary>
    /// Needs at least three star positions. Otherwise it logs and returns without touching
    /// m_StarGOs.
    /// </summary>
    void CreateStars()
    {
        if (levelData.stars == null || levelData.stars.Count < 3)
        {
            Debug.LogError("<size=16><b>Level Controller wants to implement stars but Level doesn't have star locations!</b></size>");
            return;
        }

        m_StarGOs = new GameObject[3];

        for (int i = 0; i < 3; i++)
        {
            m_StarGOs[i] = Instantiate(LevelController.StarPrefab, transform);

            //Adding UnityEngine.Vector2Int.one because star coords actually start at 0,0
            m_StarGOs[i].transform.localPosition = (levelData.stars[i] + Vector2Int.one).ToVector3(levelData.Cols, levelData.Rows, .5f, .5f);

            if (LevelController.InvisibleStars)
            {
                // Zero scale hides the star while keeping it active, which the collection check in
                // PaintTile depends on.
                m_StarGOs[i].transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Recolours the rail and node renderers whose parent sits at the tile's position.
    /// </summary>
    void ColorTrack(Vector2Int coords, Color color)
    {
        if (!m_HasMovingBlocks) return;

        var cPos = coords.ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;

        var arr = m_TrackElements.Where(t => t.transform.parent.position == cPos).ToArray();

        if (arr != null && arr.Length > 0)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i].material.color = color;
            }
        }
    }

    /// <summary>
    /// Parents each block and rail to the floor tile at its coordinates. A block or track cell with
    /// no matching floor tile gets no object, and such a block gets no m_MovingBlocks entry. Rails
    /// are created one per direction bit and turned 0, 90, 180 or 270 degrees about y for bits 1,
    /// 2, 4 and 8.
    /// </summary>
    void CreateMovingWallsElements()
    {
        m_TrackElements = new List<Renderer>();
        m_MovingBlocks = new Dictionary<Vector2Int, Transform>();

        if (m_LevelData.blockTracks != null && m_LevelData.blockTracks.Count > 0)
        {
            for (int j = 0; j < m_LevelData.blockTracks.Count; j++)
            {
                for (int i = 0; i < m_LevelData.blockTracks[j].blocks.Count; i++)
                {
                    var cPos = m_LevelData.blockTracks[j].blocks[i].ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;

                    var go = m_FloorTiles.Where(f => f.position == cPos).FirstOrDefault();

                    if (go)
                    {
                        var block = Instantiate(LevelController.MovingBlockPrefab, go);
                        block.transform.localScale = Vector3.one;
                        block.transform.localPosition = Vector3.zero;

                        // Add throws if two blocks share the same coordinates.
                        m_MovingBlocks.Add(m_LevelData.blockTracks[j].blocks[i], block.transform);
                    }
                }

                for (int i = 0; i < m_LevelData.blockTracks[j].track.Count; i++)
                {
                    var cPos = m_LevelData.blockTracks[j].track[i].coords.ToVector3(Cols, Rows, LevelController.FloorHeight) + m_VectorConvOffset;

                    var go = m_FloorTiles.Where(f => f.position == cPos).FirstOrDefault();

                    if (go)
                    {
                        if (m_LevelData.blockTracks[j].track[i].showTerminal)
                        {
                            var nd = Instantiate(LevelController.RailNodePrefab, go);
                            nd.transform.localScale = Vector3.one;
                            nd.transform.localPosition = Vector3.zero;

                            m_TrackElements.Add(nd.GetComponentInChildren<Renderer>());
                        }
                        if (m_LevelData.blockTracks[j].track[i].directions.HasByte(1))
                        {
                            var rl = Instantiate(LevelController.RailPrefab, go);
                            rl.transform.localScale = Vector3.one;
                            rl.transform.localPosition = Vector3.zero;

                            m_TrackElements.Add(rl.GetComponentInChildren<Renderer>());
                        }

                        if (m_LevelData.blockTracks[j].track[i].directions.HasByte(2))
                        {
                            var rl = Instantiate(LevelController.RailPrefab, go);
                            rl.transform.localScale = Vector3.one;
                            rl.transform.localPosition = Vector3.zero;

                            rl.transform.localEulerAngles = Vector3.up * 90f;

                            m_TrackElements.Add(rl.GetComponentInChildren<Renderer>());
                        }

                        if (m_LevelData.blockTracks[j].track[i].directions.HasByte(4))
                        {
                            var rl = Instantiate(LevelController.RailPrefab, go);
                            rl.transform.localScale = Vector3.one;
                            rl.transform.localPosition = Vector3.zero;
                            rl.transform.localEulerAngles = Vector3.up * 180f;

                            m_TrackElements.Add(rl.GetComponentInChildren<Renderer>());
                        }

                        if (m_LevelData.blockTracks[j].track[i].directions.HasByte(8))
                        {
                            var rl = Instantiate(LevelController.RailPrefab, go);
                            rl.transform.localScale = Vector3.one;
                            rl.transform.localPosition = Vector3.zero;
                            rl.transform.localEulerAngles = Vector3.up * 270f;

                            m_TrackElements.Add(rl.GetComponentInChildren<Renderer>());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The lists are nulled here and recreated only by CreateParents, so CreateTile must not run
    /// between the two.
    /// </summary>
    void ClearLevel()
    {
        transform.DestroyChildren();
        m_FloorTilesParent = null;
        m_FloorTiles = null;
        m_IntWallTilesParent = null;
        m_IntWallTiles = null;
        m_ExtWallTilesParent = null;
        m_ExtWallTiles = null;
    }

    /// <summary>
    /// Exterior walls use the breakable wall prefab, floors use the paintable tile prefab, and
    /// interior walls are plain cubes given the wall material.
    /// </summary>
    void CreateTile(int x, int y, LevelData.TileType type)
    {
        GameObject go = null;

        if (type == LevelData.TileType.ExtWall)
        {
            go = Instantiate(LevelController.BreakableWallPrefab).gameObject;
        }
        else if (type == LevelData.TileType.Floor)
        {
            go = Instantiate(LevelController.PaintableTilePrefab).gameObject;
        }
        else
        {
            go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        }


        float yPos = 0f;

        switch (type)
        {
            case LevelData.TileType.Floor:
                go.name = string.Format("Floor Tile ({0}, {1})", x, y);
                go.transform.SetParent(m_FloorTilesParent);
                m_FloorTiles.Add(go.transform);
                yPos = LevelController.FloorHeight;

                var pt = go.GetComponent<PaintableTile>();
                pt.Init(GetWallCode(x, y));
                break;

            case LevelData.TileType.IntWall:
                go.name = string.Format("Internal Wall Tile ({0}, {1})", x, y);
                go.transform.SetParent(m_IntWallTilesParent);
                m_IntWallTiles.Add(go.transform);
                go.GetComponent<Renderer>().material = LevelController.WallMaterial;
                yPos = LevelController.WallHeight;
                break;

            case LevelData.TileType.ExtWall:
                go.name = string.Format("External Wall Tile ({0}, {1})", x, y);
                go.transform.SetParent(m_ExtWallTilesParent);

                // The x tests come first, so corner (Cols+1, 0) turns 90 degrees and (0, 0) turns
                // -90. The top row keeps the default rotation.
                if (x == Cols + 1)
                {
                    go.transform.eulerAngles = Vector3.up * 90f;
                }
                else if (x == 0)
                {
                    go.transform.eulerAngles = Vector3.up * -90f;
                }
                else if (y == 0)
                {
                    go.transform.eulerAngles = Vector3.up * 180f;
                }

                m_ExtWallTiles.Add(go.transform);
                yPos = LevelController.WallHeight;
                break;
        }

        go.transform.localPosition = new Vector2Int(x, y).ToVector3(m_LevelData.Cols, m_LevelData.Rows, yPos);

        // Destroy is deferred and not allowed outside play mode, so the editor path uses
        // DestroyImmediate.
        if (Application.isPlaying)
            Destroy(go.GetComponent<Collider>());
        else
            DestroyImmediate(go.GetComponent<Collider>());
    }

    /// <summary>
    /// Builds a bitmask for the floor tile at 1-based (x, y). Bits 1, 2, 4 and 8 mark a wall or
    /// border on the +y, +x, -y and -x sides; 16, 32, 64 and 128 mark the +x+y, +x-y, -x-y and -x+y
    /// corners. Each bit is added at most once because the border and neighbour tests exclude each
    /// other, which keeps the result within 0..255.
    /// </summary>
    int GetWallCode(int x, int y)
    {
        var code = 0;

        if (!m_LevelData.bonus)
        {
            // In a 3x3 non-bonus level with no interior walls, (1,1) gets 8 + 4 for its two border
            // sides plus 64 for its corner, giving 76.
            if (x == 1) code += 8;
            if (x == Cols) code += 2;
            if (y == 1) code += 4;
            if (y == Rows) code++;
        }

        // Tiles is 0-based, so the left neighbour of (x, y) is at (y-1)*Cols + x-2 and the upper
        // one at y*Cols + x-1.
        if (x > 1 && m_LevelData.Tiles[(y - 1) * Cols + x - 2]) code += 8;
        if (x < Cols && m_LevelData.Tiles[(y - 1) * Cols + x]) code += 2;
        if (y > 1 && m_LevelData.Tiles[(y - 2) * Cols + x - 1]) code += 4;
        if (y < Rows && m_LevelData.Tiles[y * Cols + x - 1]) code++;

        if (!m_LevelData.bonus)
        {
            if (x == Cols && y == Rows) code += 16;
            if (x == Cols && y == 1) code += 32;
            if (x == 1 && y == 1) code += 64;
            if (x == 1 && y == Rows) code += 128;
        }

        // A diagonal wall counts only when one of the two sides flanking that corner is already
        // closed.
        if (x < Cols && y < Rows)
        {
            if ((code & 1) == 1 || (code & 2) == 2)
            {
                if (m_LevelData.Tiles[y * Cols + x]) code += 16;
            }
        }
        if (x < Cols && y > 1)
        {
            if ((code & 2) == 2 || (code & 4) == 4)
            {
                if (m_LevelData.Tiles[(y - 2) * Cols + x]) code += 32;
            }
        }
        if (x > 1 && y > 1)
        {
            if ((code & 4) == 4 || (code & 8) == 8)
            {
                if (m_LevelData.Tiles[(y - 2) * Cols + x - 2]) code += 64;
            }
        }
        if (x > 1 && y < Rows)
        {
            if ((code & 8) == 8 || (code & 1) == 1)
            {
                if (m_LevelData.Tiles[y * Cols + x - 2]) code += 128;
            }
        }

        return code;
    }

    /// <summary>
    /// Must run before any CreateTile call, which adds to these lists.
    /// </summary>
    void CreateParents()
    {
        m_FloorTilesParent = new GameObject("Floor Tiles").transform;
        m_FloorTilesParent.SetParent(transform);
        m_FloorTiles = new List<Transform>();

        m_IntWallTilesParent = new GameObject("Wall Tiles (Int)").transform;
        m_IntWallTilesParent.SetParent(transform);
        m_IntWallTiles = new List<Transform>();

        m_ExtWallTilesParent = new GameObject("Wall Tiles (Ext)").transform;
        m_ExtWallTilesParent.SetParent(transform);
        m_ExtWallTiles = new List<Transform>();
    }

    public void Complete(Vector2Int coords)
    {
        m_LevelController.CompleteLevel(coords);
    }

    public void Fail()
    {
        m_LevelController.FailLevel();
    }

    /// <summary>
    /// Sets the flag and flips the data but does not rebuild, so it has to be called before
    /// BuildLevel, as Init does.
    /// </summary>
    public void HFlip()
    {
        m_HFlip = true;
        m_LevelData.HFlip();
    }

    public void VFlip()
    {
        m_VFlip = true;
        m_LevelData.VFlip();
    }

    /// <summary>
    /// Replaces any earlier slabs, then lays four cubes around the grid reaching out to 15 units
    /// from the centre. With Rows = 10, hScale = 15 - 5 - 1 = 9 and dist = 5 + 1 + 4.5 = 10.5, so
    /// that slab spans z from 6 to 15, just outside the border ring. Cols gives the same result
    /// along x. Positions are set in world space, not relative to this level.
    /// </summary>
    private void BuildWalls()
    {
        if (m_WallParent)
        {
            if (Application.isPlaying)
                Destroy(m_WallParent.gameObject);
            else
                DestroyImmediate(m_WallParent.gameObject);
        }

        m_WallParent = new GameObject("Wall Parent").transform;
        m_WallParent.SetParent(transform);

        var hScale = 15 - (Rows * 0.5f) - 1;
        var dist = (Rows * .5f) + 1 + (hScale * 0.5f);

        var vScale = 15 - (Cols * 0.5f) - 1;
        var xDist = (Cols * .5f) + 1 + (vScale * 0.5f);

        var north = GameObject.CreatePrimitive(PrimitiveType.Cube);
        north.transform.SetParent(m_WallParent);
        north.transform.localScale = new Vector3(30, 1, hScale);
        north.transform.position = new Vector3(0, LevelController.WallHeight, -dist);
        north.GetComponent<Renderer>().material = LevelController.WallMaterial;

        var south = GameObject.CreatePrimitive(PrimitiveType.Cube);
        south.transform.SetParent(m_WallParent);
        south.transform.localScale = new Vector3(30, 1, hScale);
        south.transform.position = new Vector3(0, LevelController.WallHeight, dist);
        south.GetComponent<Renderer>().material = LevelController.WallMaterial;

        var east = GameObject.CreatePrimitive(PrimitiveType.Cube);
        east.transform.SetParent(m_WallParent);
        east.transform.localScale = new Vector3(vScale, 1, Rows + 2);
        east.transform.position = new Vector3(-xDist, LevelController.WallHeight, 0);
        east.GetComponent<Renderer>().material = LevelController.WallMaterial;

        var west = GameObject.CreatePrimitive(PrimitiveType.Cube);
        west.transform.SetParent(m_WallParent);
        west.transform.localScale = new Vector3(vScale, 1, Rows + 2);
        west.transform.position = new Vector3(xDist, LevelController.WallHeight, 0);
        west.GetComponent<Renderer>().material = LevelController.WallMaterial;
    }


    /// <summary>
    /// Marks the start cell, shifted by one to the 1-based tile positions and raised one unit above
    /// the floor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green.ToAlpha(0.8f);
        Gizmos.DrawSphere(transform.TransformPoint((m_LevelData.Start + Vector2Int.one).ToVector3(m_LevelData.Cols, m_LevelData.Rows, LevelController.FloorHeight + 1)), 0.4f);
    }

    #endregion
}
