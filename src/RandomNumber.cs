/// <summary>
/// Shared random source. Next(min, max) includes both ends, so Next(0, array.Length - 1) picks any
/// index of the array.
/// </summary>
public class RandomNumber : Singleton<RandomNumber>
{
	private System.Random _random = new System.Random();

	/// <summary>
	/// A number from min to max, both included; max below min gives min.
	/// </summary>
	public int Next(int min, int max)
	{
		if (max <= min)
		{
			return min;
		}
		return _random.Next(min, max + 1);
	}

	/// <summary>
	/// Like Next(min, max), but never the excluded number while another one is possible, so the
	/// same pick is not made twice in a row.
	/// </summary>
	public int Next(int min, int max, int exclude)
	{
		if (max <= min || exclude < min || exclude > max)
		{
			return Next(min, max);
		}
		int value = Next(min, max - 1);
		if (value >= exclude)
		{
			value += 1;
		}
		return value;
	}

	/// <summary>
	/// A number from 0 to 1.
	/// </summary>
	public float NextFloat()
	{
		return (float)_random.NextDouble();
	}

	/// <summary>
	/// A number from min to max.
	/// </summary>
	public float NextFloat(float min, float max)
	{
		return min + (max - min) * NextFloat();
	}
}
