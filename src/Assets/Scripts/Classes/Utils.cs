public static class Utils
{
	public static bool IntToBool(int value)
	{
		return value != 0;
	}
}
