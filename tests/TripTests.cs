using System.Diagnostics;

public class TripTests {
	static string RunExample (string dll) {
		Process p = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { RedirectStandardOutput = true, RedirectStandardError = true });
		p.ErrorDataReceived += (s, e) => {};
		p.BeginErrorReadLine();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	[Fact]
	public void StatsAreReadBackByAFreshRun () {
		string dll = typeof(Scenes).Assembly.Location;
		string data = Path.Combine(Path.GetDirectoryName(dll), "data");
		if (Directory.Exists(data)) Directory.Delete(data, true);
		string first = RunExample(dll);
		string second = RunExample(dll);
		string saved = first.Split('\n').Last(l => l.StartsWith("stats:"));
		Assert.Contains("round 1: MiniGame_0", first);
		Assert.DoesNotContain("best 0,", saved);
		Assert.Equal(saved, second.Split('\n').First(l => l.StartsWith("stats:")));
	}
}
