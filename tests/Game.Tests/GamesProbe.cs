using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GamesProbe
{
	private readonly ITestOutputHelper mOut;
	public GamesProbe(ITestOutputHelper o) { mOut = o; }

	[Fact]
	public void Probe()
	{
		TestGame.Start("GamesBubble");
		Driver.Step(2);
		mOut.WriteLine(Driver.DescribeScreen());
		// choose the first packet
		Driver.SetPointer(250, 110); Driver.SetPointerButton(true); Driver.Step(1); Driver.SetPointerButton(false); Driver.Step(5);
		mOut.WriteLine(Driver.DescribeScreen());
		foreach (string l in Driver.pLog) mOut.WriteLine(l);
	}
}
