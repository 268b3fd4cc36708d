public static class Program
{
	public static int Main(string[] pArgs)
	{
		return 0;
	}
}
