namespace MyFunc.My
{
	/// <summary>
	/// VB's My namespace: My.Computer.FileSystem hands on to Microsoft.VisualBasic.FileIO.FileSystem.
	/// </summary>
	internal static class MyProject
	{
		internal static class Computer
		{
			internal class FileSystem : Microsoft.VisualBasic.FileIO.FileSystem
			{
			}
		}
	}
}
