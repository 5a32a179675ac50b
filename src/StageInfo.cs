/// <summary>
/// One stage's layout, a row of StageList's table; a struct, since StageList fills the table's elements in place.
/// </summary>
public struct StageInfo {
    public float groundSize, foxSpeed, timeLimit;
    public int numFox, numTree, numSnake, numStar, numCutTree, numLeaf, numHurdle;
}
