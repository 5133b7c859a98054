// The update check: VersionCheck reads http://publisher.example/VERSIONS/<name> through http_proxy (the stand-in server); the app
// start's test goes through its newer-on-server answer, this one through its failure branch.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelbeRio.Interface.Standalone;
using UnityEngine;
using Xunit;

public class VersionCheckTests : EngineTest
{
	List<VersionCheckState> Check(string version, string file)
	{
		MonoBehaviour parent = new GameObject("parent").AddComponent<MonoBehaviour>();
		List<VersionCheckState> calls = new List<VersionCheckState>();
		int main = Thread.CurrentThread.ManagedThreadId;
		VersionCheck check = new VersionCheck(new System.Version(version), file, parent);
		check.VersionCheckComplete += s => { Assert.Equal(main, Thread.CurrentThread.ManagedThreadId); calls.Add(s); };
		// The worker's request runs in real time (4 s timeout), so wait in real time.
		Assert.True(Host.RunUntil(() => calls.Count > 0, 10f, true), "no callback: " + VersionCheck.State + "\n" + Printed);
		Host.Run(0.2f);
		return calls;
	}

	[Fact]
	public void MissingOrGarbageFileIsError()
	{
		File.WriteAllText(Path.Combine(ServerFiles, "t4-garbage.txt"), "<html>not a version</html>");
		Assert.Equal(new[] { VersionCheckState.ERROR }, Check("1.0", "t4-missing.txt"));
		Assert.Equal(new[] { VersionCheckState.ERROR }, Check("1.0", "t4-garbage.txt"));
	}
}
