/*
 * Declares an empty LocalisationDataStorageNode subclass tagged with a Sheet attribute naming
 * "Game".
 */
using DallaVo.DataManagement;

namespace Game
{
  [DallaVo.DataManagement.DataStorageNode.Sheet("Game")]
  public class LocalisationGame : LocalisationDataStorageNode
  {
  }
}
