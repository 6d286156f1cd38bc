/*
 * Moves the ball across a Level grid one straight slide at a time, painting every tile it crosses
 * and playing wall hit, sink and level-complete animations. Each frame, Update runs UpdatePlayer:
 * while m_Direction is zero, swipe and key input may start a slide through StartMoving; while it
 * is non-zero, MovePlayer advances the slide until EndMoving lands it. All animations are chained
 * coroutines that call the next step from a callback. EndCoroutines stops all of them and snaps
 * the ball back to its grid cell, which is why it runs before every new slide and on Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DallaVo;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
  [SerializeField]
  private bool m_Rolling = true;

  [SerializeField]
  private bool m_ColorBall = true;

  [ReadOnly]
  [SerializeField]
  private Vector2Int m_Coords;

  [SerializeField]
  private float m_SwipeThreshold = 15;

  [SerializeField]
  private float m_MoveSpeed = 1;

  [SerializeField]
  private Animator m_Animator;

  [SerializeField]
  private AnimationCurve m_BounceCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

  [SerializeField]
  private float m_BounceSpeed = 1;

  [SerializeField]
  private AnimationCurve m_ReboundCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

  [SerializeField]
  private float m_ReboundSpeed = 2;

  [SerializeField]
  private Color m_Color;

  [SerializeField]
  private Renderer m_MeshRenderer;

  [SerializeField]
  private GameObject m_SplashPFX;

  [SerializeField]
  private ParticleSystem[] m_PaintSplatPFX;

  [SerializeField]
  private GameObject m_FaceObject;

  [SerializeField]
  private GameObject m_TrailEffect;

  [SerializeField]
  private Vector2 m_BlinkTimeRange = new Vector2(3, 8);

  private Vector3 m_SwipeStart;
  private Vector3 m_CurrentMouse;
  private Vector3 m_SwipeDirection;

  private Vector2Int m_PrevCoords;
  private Vector2Int m_TargetCoords;
  private Vector2Int m_Direction;

  private Vector3 m_StartPos;
  private Vector3 m_TargetPos;
  private float   m_TargetDistance;
  private float   m_MoveTime;
  private float   m_MovedDistance;
  private List<Vector2Int> m_TilesCovered;

  private Level m_CurrentLevel;

  private bool m_Cinematic;
  private bool m_InputEnabled;

  private float m_BlinkTimeout;
  private float m_BlinkTimer;

  private bool   m_ShowingFace    = true;

  private bool     m_BreakableWalls;
  /// <summary>
  /// Only written, in Update, whenever the position changes.
  /// </summary>
  private Vector3  previousPosition;

  private string m_CurrentSkin = SkinUnlockController.DefaultSkinId;
  public Vector2Int Coords => m_Coords;

  public bool Rolling => m_Rolling;

  public bool ColorBall => m_ColorBall;

  public float MoveSpeed => m_MoveSpeed;

  //--------------------------------------------------------------------------//
  // MONOBEHAVIOURS                                                           //
  //--------------------------------------------------------------------------//

  private void Update()
  {
    // Space pauses the editor through Debug.Break.
    if (Input.GetKeyDown(KeyCode.Space))
    {
      Debug.Break();
    }
    UpdatePlayer();
    DoBlinkLogic();

    if (transform.position != previousPosition)
    {
      previousPosition = transform.position;
    }
  }

  //--------------------------------------------------------------------------//
  // PUBLIC METHODS                                                           //
  //--------------------------------------------------------------------------//

  public void Init(Level level, Color color, SkinData activeSkin = null, bool breakableWalls = false)
  {
    // EndCoroutines stops any rebound or sink still running. Its SetPosition re-places the ball with
    // the new level's size, so the level is set first; placement is skipped while there is none.
    m_BreakableWalls = breakableWalls;
    m_CurrentLevel = level;
    EndCoroutines();
    ChangeColor(color);
    m_Cinematic    = false;
    if (m_SplashPFX)
    {
      m_SplashPFX.SetActive(false);
    }

    if (activeSkin != null && activeSkin.SkinId != m_CurrentSkin)
    {
      ApplySkin(activeSkin);
    }
  }

  public void ApplySkin(SkinData activeSkin)
  {
    if (m_CurrentSkin != activeSkin.SkinId)
    {
      // The current mesh's parent is treated as the skin root and replaced; the new prefab is
      // reset to the player's local origin and unit scale, and the ball's colour is applied again
      // to the new renderer.
      Object.Destroy(m_MeshRenderer.transform.parent.gameObject);
      GameObject go = Instantiate(activeSkin.Prefab);
      go.transform.parent = transform;
      go.transform.localScale = Vector3.one;
      go.transform.localPosition = Vector3.zero;
      go.transform.localRotation = Quaternion.identity;

      m_MeshRenderer = go.GetComponentInChildren<MeshRenderer>();
      m_CurrentSkin  = activeSkin.SkinId;
      m_Rolling      = activeSkin.Rolling;
      ChangeColor(m_Color);
    }
  }

  public void SetReady(bool ready = true)
  {
    m_InputEnabled = ready;
    // Resets the swipe origin to the current pointer, so a press already held when input is
    // enabled does not count as a swipe.
    m_SwipeStart    = Input.mousePosition;
  }

  //--------------------------------------------------------------------------//
  // MOVEMENT                                                                 //
  //--------------------------------------------------------------------------//

  private void UpdatePlayer()
  {
    if (m_Cinematic)
      return;

    // A non-zero m_Direction marks a slide in progress, and input is read only while the ball is
    // at rest.
    if (m_Direction == Vector2Int.zero)
    {
      if (m_InputEnabled)
      {
        GetInput();
        GetKeyboardInput();
      }
    }
    else
    {
      MovePlayer();
    }
  }

  private void GetInput()
  {
    m_CurrentMouse = Input.mousePosition;

    if (Input.GetMouseButtonDown(0))
    {
      m_SwipeStart = m_CurrentMouse;
    }
    else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
    {
      // Measured while the button is held and on the frame it is released, so a quick flick still
      // registers.
      m_SwipeDirection = m_CurrentMouse - m_SwipeStart;

      if (m_SwipeDirection.magnitude > m_SwipeThreshold)
      {
        // The larger axis wins, and a tie goes to y because of >=. For example, a drag of (20,
        // -10) has magnitude about 22.4, above the default threshold of 15, and gives (1, 0).
        float dragX = Mathf.Abs(m_CurrentMouse.x - m_SwipeStart.x);
        float dragY = Mathf.Abs(m_CurrentMouse.y - m_SwipeStart.y);
        Vector2Int dir = new Vector2Int(dragX > dragY
                                          ? (int) Mathf.Sign(m_SwipeDirection.x)
                                          : 0,
                                        dragY >= dragX
                                          ? (int) Mathf.Sign(m_SwipeDirection.y)
                                          : 0);
        StartMoving(dir);
      }

      // m_SwipeStart is not reset after a move starts while the button is held; EndMoving resets
      // it when the slide lands.
      if (Input.GetMouseButtonUp(0))
      {
        m_SwipeStart = m_CurrentMouse;
      }
    }
  }

  public void SetPosition(Level level, Vector2Int coords, bool paint = true, bool showPFX = false)
  {
    // When showPFX is false, the trail and splat effects are switched off while the ball jumps and
    // switched on again afterwards, but only if a level exists. When showPFX is true, their state
    // is left as it was.
    if (!showPFX)
    {
      SetPFXActive(false);
    }
    m_Coords = coords;
    if (level)
    { 
      // ToVector3 gives the cell's world position from the grid size and floor height, and
      // Vector3.one is added to it, the same placement used by StartMoving and EndMoving.
      transform.position = m_Coords.ToVector3(level.Cols, level.Rows,
              LevelController.FloorHeight, 0.5f) + Vector3.one;
      if (paint)
      {
        level.PaintTile(m_Coords, level.PaintColor);
      }

      if (!showPFX)
      {
        SetPFXActive(true);
      }
    }
  }

  public void SetPFXActive(bool active)
  {
    m_TrailEffect.SetActive(active);
    for (int i = 0; i < m_PaintSplatPFX.Length; i++)
    {
      m_PaintSplatPFX[i].gameObject.SetActive(active);
    }
  }

  public void ChangeColor(Color color)
  {
    m_Color                    = color;
    // Only the ball's own colour depends on m_ColorBall; the splat particles take the colour
    // either way.
    if (m_ColorBall)
    {
      m_MeshRenderer.material.color = m_Color;
    }

    for (int i = 0; i < m_PaintSplatPFX.Length; i++)
    {
      Renderer rend = m_PaintSplatPFX[i].GetComponent<Renderer>();
      if (rend)
      {
        rend.material.color = m_Color;
      }
    }
  }

  public void EndMoving(Vector2Int coords)
  {
    // Landing on an invisible floor starts the sink while the rest of the landing still runs.
    if (m_CurrentLevel.levelData.invisFloors.Contains(coords))
    {
      Sink(transform.position);
    }

    m_CurrentLevel.CheckMovingBlockPositions();

    // HitWall reads m_Direction, so it must run before the direction is cleared below.
    HitWall(m_Direction);

    m_Direction = Vector2Int.zero;
    m_Coords    = coords;

    transform.position = m_Coords.ToVector3(m_CurrentLevel.Cols,
                                            m_CurrentLevel.Rows,
                                            LevelController.FloorHeight, 0.5f) +
                         Vector3.one;

    // The landing tile is painted here, because MovePlayer paints only the tiles before it.
    m_CurrentLevel.PaintTile(coords, m_Color);

    m_TargetCoords = Vector2Int.zero;
    m_SwipeStart    = Input.mousePosition;

    // MoveCount rises when a slide starts and MovesLeft falls when it lands; a move into a wall
    // that goes nowhere changes neither.
    LevelController.MovesLeft--;
  }

  public void Bounce()
  {
    // m_Cinematic makes UpdatePlayer return early, and two 2-unit rises run back to back, lifting
    // the ball 4 units in all.
    m_Animator.SetTrigger("levelcomplete");
    transform.localScale = Vector3.one;
    m_Cinematic          = true;
    m_InputEnabled       = false;
    StartCoroutine(lerpPosition(m_BounceSpeed, transform.position,
                                transform.position + Vector3.up * 2,
                                m_BounceCurve,
                                delegate()
                                {
                                  StartCoroutine(
                                    lerpPosition(m_BounceSpeed,
                                                 transform.position,
                                                 transform.position +
                                                 Vector3.up * 2,
                                                 m_BounceCurve));
                                }));
  }

  public void ToggleFace()
  {
    m_ShowingFace = !m_ShowingFace;
    m_FaceObject.SetActive(m_ShowingFace);
  }

  public void FaceOn()
  {
    m_ShowingFace = true;
    m_FaceObject.SetActive(true);
  }

  public void FaceOff()
  {
    m_ShowingFace = false;
    m_FaceObject.SetActive(false);
  }

  private void GetKeyboardInput()
  {
    // At most one direction is taken per frame, in the order left, right, up, down.
    if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
    {
      StartMoving(Vector2Int.left);
      return;
    }
    if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
    {
      StartMoving(Vector2Int.right);
      return;
    }
    if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
    {
      StartMoving(Vector2Int.up);
      return;
    }
    if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
    {
      StartMoving(Vector2Int.down);
      return;
    }

    // C completes the level at the current cell.
    if (Input.GetKeyDown(KeyCode.C))
    {
      m_CurrentLevel.Complete(m_Coords);
      return;
    }
  }

  private void StartMoving(Vector2Int direction)
  {
    // Level decides where the slide stops; if that is the current cell, nothing starts and
    // m_Direction stays zero, so input is read again on the next frame.
    m_TargetCoords = m_CurrentLevel.GetTargetCoords(m_Coords, direction);
    if (m_Coords == m_TargetCoords)
    {
      return;
    }

    // Stops any rebound or sink and snaps the ball to m_Coords before the new slide lerps from
    // m_StartPos.
    EndCoroutines();

    m_Direction = direction;
    m_PrevCoords = m_Coords;

    // Slides are straight, so this is the number of tiles crossed; a move from (1, 2) to (4, 2)
    // gives 3.
    m_TargetDistance = Vector2Int.Distance(m_PrevCoords, m_TargetCoords);
    m_MoveTime       = 0;
    m_MovedDistance  = 0;

    m_TilesCovered = new List<Vector2Int>();
    m_TilesCovered.Add(m_PrevCoords);

    m_StartPos = m_PrevCoords.ToVector3(m_CurrentLevel.Cols,
                                        m_CurrentLevel.Rows,
                                        LevelController.FloorHeight, 0.5f) +
                 Vector3.one;
    m_TargetPos = m_TargetCoords.ToVector3(m_CurrentLevel.Cols,
                                           m_CurrentLevel.Rows,
                                           LevelController.FloorHeight, 0.5f) +
                  Vector3.one;

    LevelController.MoveCount++;
  }

  private void MovePlayer()
  {
    // Vector3.Lerp clamps at the end, so once m_MovedDistance reaches the distance, the position
    // equals the target and the next frame lands.
    if (transform.position == m_TargetPos)
    {
      EndMoving(m_TargetCoords);
    }
    else
    {
      // m_MoveSpeed is in tiles per second; 4 tiles at speed 8 take half a second.
      m_MovedDistance += Time.deltaTime * m_MoveSpeed;
      m_MoveTime       = m_MovedDistance / m_TargetDistance;
      transform.position = Vector3.Lerp(m_StartPos, m_TargetPos, m_MoveTime);
      transform.rotation = Quaternion.LookRotation(
        m_TargetPos - m_StartPos, Vector3.up);

      if (m_Rolling)
      {
        // 30 degrees per frame around the mesh's local right axis; skins that do not roll instead
        // point their root along the travel direction.
        m_MeshRenderer.transform.Rotate(Vector3.right, 30);
      }
      else
      {
        m_MeshRenderer.transform.parent.forward =
          m_TargetPos - m_StartPos;
      }

      // Paints cells behind the ball up to the rounded distance; at 2.6 tiles it covers i = 0, 1
      // and 2. m_TilesCovered already holds the start cell, so each tile is painted once per
      // slide.
      for (int i = 0;
           i < Mathf.RoundToInt(m_MovedDistance);
           i++)
      {
        Vector2Int tileCoords = m_Direction * i + m_PrevCoords;
        if (m_TilesCovered.Contains(tileCoords))
        {
          continue;
        }
        m_TilesCovered.Add(tileCoords);
        m_CurrentLevel.PaintTile(tileCoords, m_Color);
      }
    }
  }

  private void HitWall(Vector2Int direction)
  {

    if (m_BreakableWalls)
    {
      DamageWall(direction);
    }

    HapticFeedback.ImpactVibrate(HapticFeedback.ImpactStyle.Heavy);

    m_Animator.SetBool("hit", true);
    Vector3 startPos = transform.position;
    // The rebound pushes 0.25 units along the travel direction and back at double speed, then
    // 0.125 and back. The z squash matches it, because LookRotation in MovePlayer turned the
    // ball's local z axis to face the travel direction.
    Vector3 directionV3 = new Vector3(direction.x, 0, direction.y).normalized;
    StartCoroutine(lerpPosition(m_ReboundSpeed, startPos,
                                startPos + directionV3 * 0.25f,
                                m_ReboundCurve,
                                delegate()
                                {
                                  // Back
                                  StartCoroutine(lerpPosition(
                                                   m_ReboundSpeed * 2,
                                                   startPos + directionV3 * 0.25f,
                                                   startPos, m_ReboundCurve,
                                                   delegate()
                                                   {
                                                     // Bounce again
                                                     StartCoroutine(
                                                       lerpPosition(
                                                         m_ReboundSpeed,
                                                         startPos,
                                                         startPos +
                                                         directionV3 * 0.125f,
                                                         m_ReboundCurve,
                                                         delegate()
                                                         {
                                                           // Back
                                                           StartCoroutine(lerpPosition(
                                                                            m_ReboundSpeed * 2,
                                                                            startPos + directionV3 * 0.125f,
                                                                            startPos, m_ReboundCurve));
                                                         }));
                                                   }));
                                }));
    Vector3 firstSquash  = new Vector3(1, 1, 0.75f);
    Vector3 secondSquash = new Vector3(1, 1, 0.875f);
    StartCoroutine(lerpScale(m_ReboundSpeed, Vector3.one, firstSquash,
                             m_ReboundCurve,
                             delegate()
                             {
                               // Back
                               StartCoroutine(lerpScale(
                                 m_ReboundSpeed * 2,
                                 firstSquash, Vector3.one,
                                 m_ReboundCurve,
                                 delegate()
                                 {
                                   // Bounce again
                                   StartCoroutine(lerpScale(
                                                    m_ReboundSpeed,
                                                    Vector3.one, secondSquash,
                                                    m_ReboundCurve,
                                                    delegate()
                                                    {
                                                      // Back
                                                      StartCoroutine(
                                                        lerpScale(
                                                          m_ReboundSpeed *
                                                          2,
                                                          secondSquash,
                                                          Vector3.one,
                                                          m_ReboundCurve));
                                                    }));
                                   // "hit" is cleared once the first squash has recovered, while
                                   // the smaller second squash is still to come.
                                   m_Animator.SetBool("hit", false);
                                 }));
                             }));
  }

  private void DamageWall(Vector2Int direction)
  {
    // The wall is looked up one tile beyond the ball, at wall height, by Vector3 equality with the
    // exterior wall transforms.
    Vector3 hitWallPos =
      new Vector3(transform.position.x + direction.x, LevelController.WallHeight,
                  transform.position.z + direction.y);

    Transform tile = m_CurrentLevel.ExtWallTiles.Where(t => t.position == hitWallPos).FirstOrDefault();
    if (tile)
    {
      BreakableWall wall = tile.GetComponent<BreakableWall>();
      if (wall && wall.TakeDamage())
      {
        // When TakeDamage reports the wall broken, the ball sinks toward the cell one further
        // beyond the wall.
        hitWallPos.x += direction.x;
        hitWallPos.z += direction.y;

        Sink(hitWallPos);
      }
    }
   
  }

  private void Sink(Vector3 hitWallPos)
  {
    // Input stays off for the rest of the level: the ball moves down one unit toward the target,
    // shows the splash, drops one more unit and then calls Fail.
    m_InputEnabled = false;
    StartCoroutine(lerpPosition(m_MoveSpeed, transform.position,
                                hitWallPos - Vector3.up,
                                AnimationCurve.EaseInOut(0, 0, 1, 1),
                                delegate()
                                {
                                  m_SplashPFX.SetActive(true);
                                  StartCoroutine(
                                    lerpPosition(1,
                                                 transform.position,
                                                 transform.position -
                                                 Vector3.up * 1,
                                                 AnimationCurve.EaseInOut(
                                                   0, 0, 1, 1),
                                                 delegate()
                                                 {
                                                   Debug.LogError("Failing!");
                                                   m_CurrentLevel.Fail();
                                                 }));
                                }));
  }

  private IEnumerator lerpPosition(float speed, Vector3 start, Vector3 end,
                                   AnimationCurve curve, System.Action callback = null)
  {
    // t grows by deltaTime * speed, so the tween lasts about 1 / speed seconds. LerpUnclamped lets
    // a curve that overshoots 0 to 1 push past the end points. The callback runs after the last
    // step, and StopAllCoroutines cancels the rest of a chain.
    float t = 0;
    while (t < 1)
    {
      t += Time.deltaTime * speed;
      transform.position = Vector3.LerpUnclamped(start, end, curve.Evaluate(t));
      yield return null;
    }

    if (callback != null)
    {
      callback();
    }
  }

  private IEnumerator lerpScale(float speed, Vector3 start, Vector3 end,
                                AnimationCurve curve, System.Action callback = null)
  {
    // Timing, unclamped lerp and callback behave as in lerpPosition, applied to localScale.
    float t = 0;
    while (t < 1)
    {
      t += Time.deltaTime * speed;
      transform.localScale = Vector3.LerpUnclamped(start, end, curve.Evaluate(t));
      yield return null;
    }

    if (callback != null)
    {
      callback();
    }
  }

  private void EndCoroutines()
  {
    m_Animator.SetBool("hit", false);
    StopAllCoroutines();
    // Re-places the ball at its grid cell without painting; showPFX true leaves the effects as
    // they are.
    SetPosition(m_CurrentLevel, m_Coords, false, true);
    transform.localScale = Vector3.one;
  }

  //--------------------------------------------------------------------------//
  // BLINKING                                                                 //
  //--------------------------------------------------------------------------//
  private void DoBlinkLogic()
  {
    // m_BlinkTimeout starts at 0, so the first Update blinks at once; after that, each gap is a
    // random float between m_BlinkTimeRange.x and .y seconds.
    if (m_BlinkTimer < m_BlinkTimeout)
    {
      m_BlinkTimer += Time.deltaTime;
    }
    else
    {
      m_BlinkTimeout = Random.Range(m_BlinkTimeRange.x, m_BlinkTimeRange.y);
      m_BlinkTimer   = 0;
      Blink();
    }
  }

  private void Blink()
  {
    m_Animator.SetTrigger("blink");
  }
}
