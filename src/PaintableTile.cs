/*
 * Drives one floor tile's visuals: Init shows or hides its four walls and eight top edge quads
 * from a bitmask, and Paint colours it once. The first Paint wins; later calls change nothing and
 * return false, so callers can tell whether a tile was newly painted.
 */
using UnityEngine;

public class PaintableTile : MonoBehaviour
{
  [SerializeField]
  private GameObject m_SplatPFXPrefab;

  [SerializeField]
  private Renderer m_Floor;

  [SerializeField]
  private Renderer m_NorthWall;

  [SerializeField]
  private Renderer m_EastWall;

  [SerializeField]
  private Renderer m_SouthWall;

  [SerializeField]
  private Renderer m_WestWall;

  [SerializeField]
  [Tooltip("Start at North, CW")]
  private Renderer[] m_TopQuads;

  private bool m_Painted;

  /// <summary>
  /// Bits 1, 2, 4 and 8 show the north, east, south and west walls, and the even top quads (0, 2,
  /// 4, 6) follow those walls. For example, wallCode 35 (1 + 2 + 32) shows the north and east walls
  /// plus quads 0, 2 and 3.
  /// </summary>
  public void Init(int wallCode)
  {
    m_NorthWall.gameObject.SetActive((wallCode & 1) == 1);
    m_EastWall.gameObject.SetActive((wallCode & 2) == 2);
    m_SouthWall.gameObject.SetActive((wallCode & 4) == 4);
    m_WestWall.gameObject.SetActive((wallCode & 8) == 8);

    m_TopQuads[0].gameObject.SetActive(m_NorthWall.gameObject.activeSelf);
    m_TopQuads[2].gameObject.SetActive(m_EastWall.gameObject.activeSelf);
    m_TopQuads[4].gameObject.SetActive(m_SouthWall.gameObject.activeSelf);
    m_TopQuads[6].gameObject.SetActive(m_WestWall.gameObject.activeSelf);

    // The odd quads sit between the wall quads in the clockwise order and have their own bits 16
    // to 128, independent of the walls.
    m_TopQuads[1].gameObject.SetActive((wallCode & 16) == 16);
    m_TopQuads[3].gameObject.SetActive((wallCode & 32) == 32);
    m_TopQuads[5].gameObject.SetActive((wallCode & 64) == 64);
    m_TopQuads[7].gameObject.SetActive((wallCode & 128) == 128);
  }

  /// <summary>
  /// Renderer.material gives each tile its own material instance, so colouring one tile leaves
  /// others sharing the asset untouched.
  /// </summary>
  public bool Paint(Color color, bool paintSides = false)
  {
    if (m_Painted)
    {
      return false;
    }

    m_Painted               = true;
    m_Floor.material.color = color;

    if (paintSides)
    {
      m_NorthWall.material.color = color;
      m_EastWall.material.color  = color;
      m_SouthWall.material.color = color;
      m_WestWall.material.color  = color;

      for (int i = 0; i < m_TopQuads.Length; i++)
      {
        // Odd quads pick one of four horizontal texture quarters (offset 0, 0.25, 0.5 or 0.75).
        // Even quads show a quarter-sized window that is randomly mirrored by a negative x scale,
        // with an x offset from 0 to 0.5 and a y offset from 0.25 to 0.75; integer Random.Range
        // excludes its upper bound.
        if (i % 2 == 1)
        {
          m_TopQuads[i].material.mainTextureOffset =
            new Vector2(Random.Range(0, 4) * 0.25f, 0);
        }
        else
        {
          m_TopQuads[i].material.mainTextureScale =
            new Vector2(Random.Range(0, 2) == 0 ? -0.25f : 0.25f,
                        0.25f);
          m_TopQuads[i].material.mainTextureOffset =
            new Vector2(Random.Range(0, 3) * 0.25f,
                        Random.Range(1, 4) * 0.25f);
        }
        m_TopQuads[i].material.color = color;
      }
    }

    return true;
  }
}
