// PLACEHOLDER: the game's server stand-in is written here by its owner.
public static class Program
{
	public static void Main(string[] args) { }
}
