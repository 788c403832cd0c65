namespace Fabric
{
	/// <summary>
	/// A value that, after a delay, moves to a target over a time along a curve.
	/// </summary>
	public class InterpolatedDelayParameter
	{
		float _from;
		float _target;
		float _curve;
		float _startTime;
		float _endTime;
		float _lastTime;

		public InterpolatedDelayParameter(float value)
		{
			Reset(value);
		}

		/// <summary>
		/// From the value at currentTime, holds until currentTime + delay, then moves to target over
		/// timeToTarget seconds. The curve is the middle control point of a quadratic ramp: 0.5 is a straight line.
		/// </summary>
		public void SetTarget(float currentTime, float target, float timeToTarget, float curve, float delay)
		{
			_from = Get(currentTime);
			_target = target;
			_curve = curve;
			_startTime = currentTime + delay;
			_endTime = _startTime + timeToTarget;
		}

		public float Get(float time)
		{
			_lastTime = time;
			if (time >= _endTime)
			{
				return _target;
			}
			if (time <= _startTime)
			{
				return _from;
			}
			float t = (time - _startTime) / (_endTime - _startTime);
			return _from + (_target - _from) * (2.0f * (1.0f - t) * t * _curve + t * t);
		}

		public void Reset(float value)
		{
			_from = value;
			_target = value;
			_endTime = float.MinValue;
		}

		/// <summary>
		/// Whether the target was reached at the time last passed to Get.
		/// </summary>
		public bool HasReachedTarget()
		{
			return _lastTime >= _endTime;
		}
	}
}
