/// <summary>
/// Lazily created singleton holding per-stage settings in a grid indexed by map ID and level. The
/// private constructor fills maps 1 to 3 at levels 1 to 10. Each map sets its own fields: trees and
/// snakes for map 1, cut trees and leaves for map 2, and hurdles for map 3. Ground size, fox count
/// and speed, star count and time limit are set for all three maps. Callers reach it through
/// Instance and read it with GetStageInfo or GetGroundSize.
/// </summary>
public class StageList {
    private static StageList instance;

    /// <summary>
    /// The first index is the map ID and the second the level. Index 0 in either dimension is not
    /// filled by the constructor, so reading it gives zero values.
    /// </summary>
    public StageInfo[,] stageInfo;

    private StageList() {
		// init stage info
		stageInfo = new StageInfo[4, 11];
        // Map 1: ground grows from 27.5 to 101 and trees from 0 to 52. Snakes appear at level 5
        // (2) and reach 9. Fox speed rises from 15 to 30, and stars go 5, 10, 30. Levels 1 and 2
        // allow 90.9 seconds and the rest 60.9.
        stageInfo[1,1].groundSize = 27.5f; stageInfo[1,1].numFox = 1;  stageInfo[1,1].foxSpeed = 15f; stageInfo[1,1].numTree = 0;  stageInfo[1,1].numSnake = 0; stageInfo[1,1].numStar = 5; stageInfo[1,1].timeLimit = 90.9f;
        stageInfo[1,2].groundSize = 27.5f; stageInfo[1,2].numFox = 1;  stageInfo[1,2].foxSpeed = 15f; stageInfo[1,2].numTree = 5;  stageInfo[1,2].numSnake = 0; stageInfo[1,2].numStar = 5; stageInfo[1,2].timeLimit = 90.9f;
        stageInfo[1,3].groundSize = 27.5f; stageInfo[1,3].numFox = 1;  stageInfo[1,3].foxSpeed = 20f; stageInfo[1,3].numTree = 10; stageInfo[1,3].numSnake = 0; stageInfo[1,3].numStar = 5; stageInfo[1,3].timeLimit = 60.9f;

        stageInfo[1,4].groundSize = 50f;   stageInfo[1,4].numFox = 1;  stageInfo[1,4].foxSpeed = 20f; stageInfo[1,4].numTree = 20; stageInfo[1,4].numSnake = 0; stageInfo[1,4].numStar = 10; stageInfo[1,4].timeLimit = 60.9f;
        stageInfo[1,5].groundSize = 50f;   stageInfo[1,5].numFox = 1;  stageInfo[1,5].foxSpeed = 24f; stageInfo[1,5].numTree = 25; stageInfo[1,5].numSnake = 2; stageInfo[1,5].numStar = 10; stageInfo[1,5].timeLimit = 60.9f;
        stageInfo[1,6].groundSize = 50f;   stageInfo[1,6].numFox = 1;  stageInfo[1,6].foxSpeed = 24f; stageInfo[1,6].numTree = 30; stageInfo[1,6].numSnake = 3; stageInfo[1,6].numStar = 10; stageInfo[1,6].timeLimit = 60.9f;

        stageInfo[1,7].groundSize = 101f;  stageInfo[1,7].numFox = 1;  stageInfo[1,7].foxSpeed = 27f; stageInfo[1,7].numTree = 40; stageInfo[1,7].numSnake = 6; stageInfo[1,7].numStar = 30; stageInfo[1,7].timeLimit = 60.9f;
        stageInfo[1,8].groundSize = 101f;  stageInfo[1,8].numFox = 1;  stageInfo[1,8].foxSpeed = 27f; stageInfo[1,8].numTree = 44; stageInfo[1,8].numSnake = 7; stageInfo[1,8].numStar = 30; stageInfo[1,8].timeLimit = 60.9f;
        stageInfo[1,9].groundSize = 101f;  stageInfo[1,9].numFox = 1;  stageInfo[1,9].foxSpeed = 30f; stageInfo[1,9].numTree = 48; stageInfo[1,9].numSnake = 8; stageInfo[1,9].numStar = 30; stageInfo[1,9].timeLimit = 60.9f;
        stageInfo[1,10].groundSize = 101f; stageInfo[1,10].numFox = 1; stageInfo[1,10].foxSpeed = 30f; stageInfo[1,10].numTree = 52; stageInfo[1,10].numSnake = 9; stageInfo[1,10].numStar = 30; stageInfo[1,10].timeLimit = 60.9f;

        // Map 2 changes only in three tiers: levels 1–3, 4–6 and 7–10. Ground is 24.7, 50 and 74,
        // cut trees and leaves are 10, 50 and 100, and stars are 5, 10 and 30. Speed stays 15 and
        // the time limit stays 90.9.
        stageInfo[2,1].groundSize = 24.7f; stageInfo[2,1].numFox = 1; stageInfo[2,1].foxSpeed = 15f; stageInfo[2,1].numCutTree = 10; stageInfo[2,1].numLeaf = 10; stageInfo[2,1].numStar = 5; stageInfo[2,1].timeLimit = 90.9f;
        stageInfo[2,2].groundSize = 24.7f; stageInfo[2,2].numFox = 1; stageInfo[2,2].foxSpeed = 15f; stageInfo[2,2].numCutTree = 10; stageInfo[2,2].numLeaf = 10; stageInfo[2,2].numStar = 5; stageInfo[2,2].timeLimit = 90.9f;
        stageInfo[2,3].groundSize = 24.7f; stageInfo[2,3].numFox = 1; stageInfo[2,3].foxSpeed = 15f; stageInfo[2,3].numCutTree = 10; stageInfo[2,3].numLeaf = 10; stageInfo[2,3].numStar = 5; stageInfo[2,3].timeLimit = 90.9f;

        stageInfo[2,4].groundSize = 50f;   stageInfo[2,4].numFox = 1; stageInfo[2,4].foxSpeed = 15f; stageInfo[2,4].numCutTree = 50; stageInfo[2,4].numLeaf = 50; stageInfo[2,4].numStar = 10; stageInfo[2,4].timeLimit = 90.9f;
        stageInfo[2,5].groundSize = 50f;   stageInfo[2,5].numFox = 1; stageInfo[2,5].foxSpeed = 15f; stageInfo[2,5].numCutTree = 50; stageInfo[2,5].numLeaf = 50; stageInfo[2,5].numStar = 10; stageInfo[2,5].timeLimit = 90.9f;
        stageInfo[2,6].groundSize = 50f;   stageInfo[2,6].numFox = 1; stageInfo[2,6].foxSpeed = 15f; stageInfo[2,6].numCutTree = 50; stageInfo[2,6].numLeaf = 50; stageInfo[2,6].numStar = 10; stageInfo[2,6].timeLimit = 90.9f;

        stageInfo[2,7].groundSize = 74f;   stageInfo[2,7].numFox = 1; stageInfo[2,7].foxSpeed = 15f; stageInfo[2,7].numCutTree = 100; stageInfo[2,7].numLeaf = 100; stageInfo[2,7].numStar = 30; stageInfo[2,7].timeLimit = 90.9f;
        stageInfo[2,8].groundSize = 74f;   stageInfo[2,8].numFox = 1; stageInfo[2,8].foxSpeed = 15f; stageInfo[2,8].numCutTree = 100; stageInfo[2,8].numLeaf = 100; stageInfo[2,8].numStar = 30; stageInfo[2,8].timeLimit = 90.9f;
        stageInfo[2,9].groundSize = 74f;   stageInfo[2,9].numFox = 1; stageInfo[2,9].foxSpeed = 15f; stageInfo[2,9].numCutTree = 100; stageInfo[2,9].numLeaf = 100; stageInfo[2,9].numStar = 30; stageInfo[2,9].timeLimit = 90.9f;
        stageInfo[2,10].groundSize = 74f;  stageInfo[2,10].numFox = 1; stageInfo[2,10].foxSpeed = 15f; stageInfo[2,10].numCutTree = 100; stageInfo[2,10].numLeaf = 100; stageInfo[2,10].numStar = 30; stageInfo[2,10].timeLimit = 90.9f;

        // Map 3: hurdles rise from 0 to 9 and stars from 5 to 15. Ground grows from 24.7 to 50 by
        // level 5, and the time limit drops from 120.9 to 90.9 at level 7.
        stageInfo[3,1].groundSize = 24.7f; stageInfo[3,1].numFox = 1; stageInfo[3,1].foxSpeed = 15f; stageInfo[3,1].numHurdle = 0; stageInfo[3,1].numStar = 5; stageInfo[3,1].timeLimit = 120.9f;
        stageInfo[3,2].groundSize = 24.7f; stageInfo[3,2].numFox = 1; stageInfo[3,2].foxSpeed = 15f; stageInfo[3,2].numHurdle = 0; stageInfo[3,2].numStar = 5; stageInfo[3,2].timeLimit = 120.9f;
        stageInfo[3,3].groundSize = 29.6f; stageInfo[3,3].numFox = 1; stageInfo[3,3].foxSpeed = 15f; stageInfo[3,3].numHurdle = 3; stageInfo[3,3].numStar = 6; stageInfo[3,3].timeLimit = 120.9f;
        stageInfo[3,4].groundSize = 39.5f; stageInfo[3,4].numFox = 1; stageInfo[3,4].foxSpeed = 15f; stageInfo[3,4].numHurdle = 4; stageInfo[3,4].numStar = 8; stageInfo[3,4].timeLimit = 120.9f;

        stageInfo[3,5].groundSize = 50f; stageInfo[3,5].numFox = 1; stageInfo[3,5].foxSpeed = 15f; stageInfo[3,5].numHurdle = 5; stageInfo[3,5].numStar = 10; stageInfo[3,5].timeLimit = 120.9f;
        stageInfo[3,6].groundSize = 50f; stageInfo[3,6].numFox = 1; stageInfo[3,6].foxSpeed = 15f; stageInfo[3,6].numHurdle = 6; stageInfo[3,6].numStar = 11; stageInfo[3,6].timeLimit = 120.9f;

        stageInfo[3,7].groundSize = 50f; stageInfo[3,7].numFox = 1; stageInfo[3,7].foxSpeed = 15f; stageInfo[3,7].numHurdle = 7; stageInfo[3,7].numStar = 12; stageInfo[3,7].timeLimit = 90.9f;
        stageInfo[3,8].groundSize = 50f; stageInfo[3,8].numFox = 1; stageInfo[3,8].foxSpeed = 15f; stageInfo[3,8].numHurdle = 7; stageInfo[3,8].numStar = 13; stageInfo[3,8].timeLimit = 90.9f;
        stageInfo[3,9].groundSize = 50f; stageInfo[3,9].numFox = 1; stageInfo[3,9].foxSpeed = 15f; stageInfo[3,9].numHurdle = 8; stageInfo[3,9].numStar = 14; stageInfo[3,9].timeLimit = 90.9f;
        stageInfo[3,10].groundSize = 50f; stageInfo[3,10].numFox = 1; stageInfo[3,10].foxSpeed = 15f; stageInfo[3,10].numHurdle = 9; stageInfo[3,10].numStar = 15; stageInfo[3,10].timeLimit = 90.9f;

    }

    public static StageList Instance {
        get {
            // Built on first access; every later call returns the same object.
            if(instance == null)
            {
                instance = new StageList();
            }
            return instance;
        }

    }


    /// <summary>
    /// There is no range check, so mapID above 3 or mapLv above 10 throws IndexOutOfRangeException.
    /// </summary>
    public StageInfo GetStageInfo(int mapID, int mapLv) {
        return stageInfo[mapID, mapLv];
    }



    public float GetGroundSize(int mapID, int mapLv) {
        // Map 3 always returns level 1's size, 24.7, whatever level is asked, so the larger sizes
        // in its row are not read here. Other maps read the requested level; for example, map 1
        // level 7 gives 101.
        if(mapID == 3) {
            return stageInfo[mapID, 1].groundSize;
        }
        else {
            return stageInfo[mapID, mapLv].groundSize;
        }
    }

}
