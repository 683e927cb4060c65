using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The game keeps its singletons in statics, so the tests run one at a time, in a data folder of their own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	[ModuleInitializer]
	internal static void DataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
	}
}
