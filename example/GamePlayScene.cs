// Builds the GamePlay scene in code (written by the GamePlay issue).
namespace Example {
public static class GamePlayScene {
    public static void Build() { }
}
}
