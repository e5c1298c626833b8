/*
 * Holds a snapshot of grid state and renders all of it as one debug string with parts joined by "
 * / ".
 */
using UnityEngine;
using System.Collections.Generic;

public class GridStateInfo
{

  /// <summary>
  /// ToString walks this in the dictionary's own order, and both this and palette must be non-null
  /// before it is called.
  /// </summary>
  public Dictionary<int, int> gridLayoutInfo;
  public int powerupCountBomb    = 0;
  public int powerupCountClone   = 0;
  public int powerupCountRefresh = 0;
  public int lastTriggerTouched  = 0;
  public GamePowerUp lastPowerupUsed;
  public int milestoneId;
  public float milestoneValue;
  public int[] palette;

  public override string ToString()
  {
    string gridLayoutInfoString = "Grid: (";
    // Each entry becomes "< T{key}: {value}>" plus trailing spaces, so {2:5} gives "< T2: 5>   ".
    foreach (KeyValuePair<int, int> kvp in gridLayoutInfo)
    {
      gridLayoutInfoString += "< T" + kvp.Key + ": " + kvp.Value + ">   ";

    }
    gridLayoutInfoString += ")";

    string powerupCountString = "Bomb: " + powerupCountBomb + " | Clone: " + powerupCountClone + " | Refresh: " + powerupCountRefresh;
    string paletteString = "Palette: [";
    for(int i = 0 ; i < palette.Length ; i ++)
    {
      paletteString += palette[i];
      // The comma goes only between elements, so {3, 7} yields "Palette: [3, 7]" and an empty
      // array yields "Palette: []".
      if(i != palette.Length-1)
      {
        paletteString += ", ";
      }
    }
    paletteString += "]";
    string lastTriggerTouchedString = "LastTriggerTouched: " + lastTriggerTouched;
    // A null lastPowerupUsed concatenates as empty text.
    string lastPowerupUsedString = "LastPowerupUsed: " + lastPowerupUsed;
    string milestoneString = "Milestone Id " + milestoneId + " at value: " + milestoneValue;

    string everythingString = gridLayoutInfoString + "  /   " + powerupCountString + "  /   " + paletteString + "  /   " + lastTriggerTouchedString
                              + "  /   " + lastPowerupUsedString + "  /   " + milestoneString;
    return everythingString;
  }
}
