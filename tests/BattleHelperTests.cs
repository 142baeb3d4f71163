using UnityEngine;
using Xunit;

public class BattleHelperTests
{
	[Fact]
	public void BezierCurveStartsAtFirstPointEndsAtLastAndStaysThereAfterTheTime()
	{
		var curve = new BlBezierCurve(new Vector3(0, 0, 0), new Vector3(5, 9, 0), new Vector3(-4, 7, 0), new Vector3(10, 2, 0));

		Vector3 start = curve.Position(2f, 0f);
		Vector3 end = curve.Position(2f, 2f);
		Vector3 after = curve.Position(2f, 3f);
		Vector3 middle = curve.Position(2f, 1f);

		Assert.Equal(0f, start.x, 4); Assert.Equal(0f, start.y, 4);
		Assert.Equal(10f, end.x, 4); Assert.Equal(2f, end.y, 4);
		Assert.Equal(10f, after.x, 4); Assert.Equal(2f, after.y, 4);
		// t = 0.5: (p1 + 3 p2 + 3 p3 + p4) / 8
		Assert.Equal((0 + 15 - 12 + 10) / 8f, middle.x, 4);
		Assert.Equal((0 + 27 + 21 + 2) / 8f, middle.y, 4);
	}
}
