/*
 * Records the changes from one move: the power-up used, the placed tile id (-1 when none), and the
 * merged and bombed tile ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridDiff
{
	public GamePowerUp powerupUsed;
  public int tileIdPlaced;
  public List<int> tileIdsMerged;
	public List<int> tileIdsBombed;	

	public GridDiff()
	{
		powerupUsed = GamePowerUp.NONE;
    tileIdPlaced = -1;
    tileIdsMerged = new List<int>();
		tileIdsBombed = new List<int>();
	}
}
