/*
 * Picks levels from LevelList: either at random among the enabled levels that list a given game
 * mode, or the first level whose name matches exactly.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSystem : MonoBehaviour {
	public List<Level> LevelList;
	
	public Level GetRandomLevelByCategoy(GameTypeMode mode) {
		if (LevelList.Count == 0) {
			throw new System.NullReferenceException("No levels");
		}

		List<Level> levelList = new List<Level>();

		foreach (Level level in LevelList) {
			if (level == null || level._isEnabled == false) {
				continue;
			}

			GameTypeMode[] levelMode = level._gameModes;
			foreach (GameTypeMode currentMode in levelMode) {
				if (currentMode == mode)
				{
					levelList.Add(level);
					// Breaking here keeps a level that lists the mode twice from being added twice
					// and weighting the draw.
					break;
				}
			}
		}

		// The integer maximum is exclusive, so three matches give 0 to 2. With no matches, index 0
		// of the empty list throws ArgumentOutOfRangeException.
		int random = Random.Range(0, levelList.Count);
		return levelList[random];
	}

	public Level GetLevelByName(string name) {
		foreach(Level l in LevelList) {
			if (l._levelName == name) {
				return l;
			}
		}
		return null;
	}
}
