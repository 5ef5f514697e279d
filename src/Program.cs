namespace RubiksCube
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        //main entry point
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns.
            using (TheGame game = new TheGame())
            {
                game.Run();
            }
        }
    }
}
