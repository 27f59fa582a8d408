// The start: does the Unity player's part. Loads the game scene, or the one named by the first
// argument ("gatetest"), then runs one typed command a line from standard input until it ends.
namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game game = new(args.Length > 0 ? args[0] : Game.GameScene);
            string line;
            while ((line = System.Console.ReadLine()) != null)
                game.Run(line);
        }
    }
}
