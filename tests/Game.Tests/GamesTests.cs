using UnityEngine;
using Xunit;

public class GamesTests
{
	private static void Near(Vector3 inExpected, Vector3 inActual)
	{
		Assert.True((inExpected - inActual).magnitude < 0.05f, "expected " + inExpected + ", got " + inActual.ToString("F3"));
	}

	[Fact]
	public void SplineControlMovesItsObjectAlongThePathAndStopsAtTheEnd()
	{
		TestGame.Start("GamesSpline");
		SplineControl walker = GameObject.Find("Walker").GetComponent<SplineControl>();
		Driver.Run(2.5f);
		// 5 units along: past the 3-unit first leg, 2 units into the second, facing along it.
		Near(new Vector3(2f, 0f, 3f), walker.transform.position);
		Near(new Vector3(1f, 0f, 0f), walker.transform.forward);
		Assert.False(walker.mEndReached);
		Driver.Run(2f);
		Near(new Vector3(4f, 0f, 3f), walker.transform.position);
		Assert.True(walker.mEndReached);
		Assert.Equal(7f, walker.CurrentPos);
	}
}
