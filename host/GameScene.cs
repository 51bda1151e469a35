// Host: the GameScene builder.
namespace Host
{
    public static class GameScene
    {
        public static void Create()
        {
            MenuScene.Shared();
        }
    }
}
