// The macOS alert plugin's test screen, run as the example program (the native stand-in prints
// through the process's own standard output).
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class DialogTests
{
	[Fact]
	public void EachButtonShowsItsAlertWithTheIconAndLogsTheAnswer()
	{
		// The alert writes to the process's own standard output, which the test's StringWriter
		// cannot capture, so the example is run as a separate dotnet process.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " --scene dialog")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		using Process example = Process.Start(start);
		example.StandardInput.Write("gui Show Dialog with One Button\ngui Show Dialog with Two Buttons\ngui Show Dialog with Three Buttons\nquit\n");
		// Closing standard input lets the example read to the end of the commands, with "quit"
		// last.
		example.StandardInput.Close();
		// The output is read to its end before waiting, so a full pipe cannot hold the child
		// process.
		string output = example.StandardOutput.ReadToEnd();
		example.WaitForExit();
		// The expected icon size comes from the file itself, not a fixed number.
		int size = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "icon.png")).Length;
		// Each alert line is followed by "1", the answer that is logged.
		Assert.Equal(string.Format("alert: title1 | message1 | [button 1] | icon {0} bytes\n1\nalert: title2 | message2 | [button 1] [button 2] | icon {0} bytes\n1\n" +
			"alert: title3 | message3 | [button 1] [button 2] [button 3] | icon {0} bytes\n1\n", size), output);
	}
}
