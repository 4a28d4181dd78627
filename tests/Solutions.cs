using System.IO;
using System.Linq;

/// <summary>
/// A stored solution of every shipped level, from solutions.txt: line n holds the balls to tap for
/// level n, without their "Ball" prefix.
/// </summary>
public static class Solutions
{
	static readonly string[] lines = File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "solutions.txt"));

	public static string[] Of(int level) => lines[level - 1].Split(' ').Select(colour => "Ball" + colour).ToArray();
}
