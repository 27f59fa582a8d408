// The start: does the Unity player's part. Loads the game scene, or the one named by the first
// argument ("gatetest"), then runs one typed command a line from standard input until it ends.
namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Game game;
            try
            {
                game = new(args.Length > 0 ? args[0] : Game.GameScene);
            }
            catch (System.ArgumentException e)
            {
                System.Console.WriteLine(e.Message);
                return 2;
            }
            string line;
            while ((line = System.Console.ReadLine()) != null)
                game.Run(line);
            return 0;
        }
    }
}
