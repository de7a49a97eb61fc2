using System;

public static class Program
{
	public static void Main()
	{
		Console.WriteLine("Scenes: " + string.Join(", ", Scenes.List));
	}
}
