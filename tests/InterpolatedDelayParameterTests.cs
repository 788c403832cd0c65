/*
 * Checks that retargeting mid-ramp continues from the value already reached.
 */
using Xunit;

namespace Fabric.Tests
{
	public class InterpolatedDelayParameterTests
	{
		[Fact]
		public void NewTargetMidRampStartsFromTheValueReached()
		{
			var parameter = new InterpolatedDelayParameter(0.0f);
			parameter.SetTarget(0.0f, 1.0f, 1.0f, 0.5f, 0.0f);
			parameter.SetTarget(0.5f, 0.0f, 1.0f, 0.5f, 0.0f);
			// A value of 0.25 at 1.0 and 0 at 1.5 traces a descent from 0.5, the value at the
			// moment of retargeting, rather than from 1.
			Assert.Equal(0.25f, parameter.Get(1.0f), 0.001f);
			Assert.False(parameter.HasReachedTarget());
			Assert.Equal(0.0f, parameter.Get(1.5f));
			Assert.True(parameter.HasReachedTarget());
		}
	}
}
