// The start: boots the game into TitleScene, then reads one command a line from standard input.
public static class Program
{
    public static void Main(string[] args)
    {
        Game game = new Game(args.Length > 0 ? args[0] : "save");
        game.Boot();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            game.Do(line);
        }
    }
}
