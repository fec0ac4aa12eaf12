// The start: plays the engine's part and boots the game (filled by its own issue).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
